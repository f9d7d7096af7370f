/*
 * Initialises DOTween, then immediately loads the Main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Preload : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    DG.Tweening.DOTween.Init();
		
        SceneManager.LoadScene("Main");
	}
}
