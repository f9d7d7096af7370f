/*
 * Scene manager that initialises DOTween, goes to the main scene when Escape is pressed, and saves
 * the current case when the application pauses.
 */
using UnityEngine;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	[HideInInspector]
	public bool CaseLoaded;

	public LayerMask TileLayer;
	public LayerMask BoxLayer;
	public LayerMask WeaponLayer;

    void Awake()
	{
		// A negative case number is only logged, and startup continues.
		if (GlobalManager.Instance.CaseNumber < 0)
		{
			Debug.LogError("Wrong Case Number");
		}

		Instance = this;
		DOTween.Init();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GuiManager.Instance.LaunchMainScene();
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			SaveManager.Instance.SaveCase();
		}
	}
}
