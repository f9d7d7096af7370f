/*
 * Builds the achievement rows once, opens and closes the panel, and controls the panel's button
 * and its alert marker. A coroutine polls AchievementsManager every second and shows the marker
 * when something can be claimed. ShowExclamation also runs when LevelManager reports a new highest
 * tier, through a handler attached only while this object is enabled.
 */
using System.Collections;
using UnityEngine;

public class AchievementsPanel : MonoBehaviour
{
    public Transform panel;

    public Transform ScrollContent;

    public AchievementItemElement AchievementItemElementPrefab;

    public GameObject AchievementsButton;
    public GameObject Exclamation;

    /// <summary>
    /// The button stays hidden unless the highest tier is already 5 or more at start, the same threshold as ShowExclamation.
    /// </summary>
    void Start()
    {
        // Creates one row per achievement at start; achievements added to the list later get no
        // row.
        SetupItems();
        StartCoroutine(_checkAchievementsCoroutine());

        DeactivateAchievements();

        if (LevelManager.Instance.MaxWeaponTier >= 5)
        {
            ActivateAchievements();
        }
    }

    void OnEnable()
    {
        LevelManager.OnMaxWeaponTierChanged += ShowExclamation;
    }

    void OnDisable()
    {
        LevelManager.OnMaxWeaponTierChanged -= ShowExclamation;
    }

    public void Show()
    {
        panel.gameObject.SetActive(true);

        Curtain.Instance.ShowCurtain();
    }

    void ActivateAchievements()
    {
        AchievementsButton.SetActive(true);
    }

    void DeactivateAchievements()
    {
        AchievementsButton.SetActive(false);
    }

    /// <summary>
    /// The marker and button appear only from tier 5, so below that tier a claimable achievement
    /// leaves the marker unchanged.
    /// </summary>
    void ShowExclamation()
    {
        if (LevelManager.Instance.MaxWeaponTier >= 5)
        {
            Exclamation.SetActive(true);
            ActivateAchievements();
        }
    }

    void HideExclamation()
    {
        Exclamation.SetActive(false);
    }

    public void Hide()
    {
        panel.gameObject.SetActive(false);

        Curtain.Instance.HideCurtain();

        // Closing the panel asks AdsManager for an interstitial ad; AdsManager decides whether one
        // plays.
        AdsManager.Instance.ShowInterstitial();
    }

    void SetupItems()
    {
        foreach (var a in AchievementsManager.Instance.Achievements)
        {
            var obj = Instantiate(AchievementItemElementPrefab);
            obj.transform.SetParent(ScrollContent, false);
            obj.Setup(a);
        }
    }

    IEnumerator _checkAchievementsCoroutine()
    {
        // One WaitForSeconds is reused on every pass. The loop runs until its GameObject is
        // deactivated or destroyed, which stops the coroutine.
        WaitForSeconds wait = new WaitForSeconds(1);

        while (true)
        {
            if (AchievementsManager.Instance.CheckAchievements())
            {
                ShowExclamation();
            }
            else
            {
                HideExclamation();
            }

            yield return wait;
        }
    }
}
