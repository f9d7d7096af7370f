/*
 * Spins the spinner image clockwise every frame; stepInterval scales the speed, so 0.1 gives 36
 * degrees per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingIcon : MonoBehaviour {

    public Image SpinnerImage;

    float lastStep;
    public float stepInterval = 0.1f;

    Vector3 AddRotation = new Vector3(0, 0, -360);

    // Update is called once per frame
    void Update () {
        SpinnerImage.transform.localEulerAngles += AddRotation * Time.deltaTime * stepInterval;
    }

    void Animate()
    {
        SpinnerImage.transform.localEulerAngles += AddRotation;
    }
}
