using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLauncher : MonoBehaviour {

	/// <summary>
	/// Does nothing; the case ID is ignored.
	/// </summary>
	public void OpenCase(int caseID)
    {
    }

}
