/*
 * Decides when to ask for a store rating. It asks only if the player has never rated, a random
 * delay has passed, at least ten weapons are unlocked and AdsManager reports no interstitial can
 * show. Rate records the rating permanently.
 */
using UnityEngine;

public class RateManager : MonoBehaviour
{
    public static RateManager Instance;

    public float nextShow = 60;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        Instance = this;

        // The first prompt comes between 60 and 240 seconds after start-up; this replaces the
        // field's default.
        nextShow = Random.Range(60f, 240f);
    }

    public bool ShouldShowRatePanel
    {
        get { return !PlayerPrefs.HasKey("rate") && Time.realtimeSinceStartup > nextShow &&
        GlobalStatsManager.Instance.UnlockedWeapons>=10 && !AdsManager.Instance.CanShowInterstitial(); }
    }

    public void Rate()
    {
        PlayerPrefs.SetInt("rate", 1);

		var link = "https://play.google.com/store/apps/details?id=com.caldevio.casemerge";

        Application.OpenURL(link);
    }

    public void RateDenied()
    {
        // Each refusal puts the next prompt 600 seconds (10 minutes) after now.
        nextShow = Time.realtimeSinceStartup + 600;
    }


}
