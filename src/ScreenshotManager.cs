/*
 * Pressing S saves a PNG screenshot, named from Prefix and the current time, into a fixed folder
 * for each Prefix and creates the folder when needed. The object persists across scenes.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using DG.Tweening;

public class ScreenshotManager : MonoBehaviour
{
    public string Prefix;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.S))
        {
            StartCoroutine(ShootScreenshots());
        }
	}

    IEnumerator ShootScreenshots()
    {
        yield return null;

        // Time parts are not zero-padded, so 9:05:07 ends the name with _9_5_7.png.
        string filename = Prefix + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + ".png";

        // The capture waits for the end of the frame so that the finished frame, UI included, is
        // saved.
        yield return new WaitForEndOfFrame();

        string filePath = "/Users/caldevio/Desktop/Screenz/" + Prefix + "/";

        if (!Directory.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
        }

        ScreenCapture.CaptureScreenshot(filePath + filename);
    }
}
