/*
 * Records the chosen case with the global manager, then loads the Case scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLauncher : MonoBehaviour {

	public void OpenCase(int caseID)
    {
        GlobalManager.Instance.LoadingCase(caseID);
        SceneManager.LoadScene("Case");
    }

}
