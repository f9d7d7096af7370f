/*
 * A persistent fade overlay used around scene changes. LaunchLoadingImage fades it in over 0.1
 * seconds and, when asked, loads the Case scene once it is fully opaque. Any change of active
 * scene then fades it out and requests an interstitial ad. Instance keeps the first copy, and
 * later copies destroy themselves.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingImage : MonoBehaviour
{
    public static LoadingImage Instance;
    
    public GameObject Loading;

    public CanvasGroup canvasGroup;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        Loading.SetActive(false);
        canvasGroup.alpha = 0;

        SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
    }

    private void OnDestroy()
    {
        SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
    }

    void SceneManager_activeSceneChanged(Scene arg0, Scene arg1)
    {
        HideLoadingImage();
    }

    public void LaunchLoadingImage(bool launchCase, int caseNumber=0)
    {
        // Resetting alpha makes every launch fade in from fully transparent.
        canvasGroup.alpha = 0;

        Loading.SetActive(true);

        canvasGroup.DOFade(1, .1f).OnComplete(() =>
        {
            if (launchCase)
            {
                // Loading starts only after the fade completes, so the screen is covered before
                // the scene swaps.
                SceneManager.LoadScene("Case");
            }
        });
    }

    public void HideLoadingImage()
    {
        canvasGroup.DOFade(0, .1f).OnComplete(() =>
        {
            Loading.SetActive(false);
			
            AdsManager.Instance.ShowInterstitial();
        });
    }
    

}
