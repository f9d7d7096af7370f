/*
 * Runs a reel-style reveal for a mystery box. Box.OnMysteryBoxOpened calls Show, which resets
 * state, opens the panel and starts UnlockContainerCoroutine; that coroutine fills every
 * WeaponTiles entry with a random tier, takes the second-to-last tile's tier as the result and
 * slides Content sideways. When the slide ends, the open button offers an ad-backed upgrade, and
 * AdsManager.OnUpgradeFinished reruns the reel with tiers above the current one. Closing, whether
 * by button, GuiManager.OnClosingCase or an app pause while no ad is playing, passes tier to
 * box.Open and clears box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UnlockingContainerPanel : MonoBehaviour
{
    public Transform panel;
    public WeponTileUI[] WeaponTiles;
    public Transform Content;
    public GameObject UnlockingParent;
    public GameObject BoxImage;

    public TextMeshProUGUI Title;
    public TextMeshProUGUI Description;

    public Button CloseButton;

    public Button OpenButton;
    public TextMeshProUGUI OpenButtonText;

    /// <summary>
    /// The box being revealed; it is set to null once opened, so a later close cannot open it a
    /// second time.
    /// </summary>
    private Box box;
    /// <summary>
    /// Stays true from Unlock until the slide tween completes, so repeated Unlock calls cannot
    /// start overlapping reels.
    /// </summary>
    private bool unlocking;
    private bool upgrade;
    /// <summary>
    /// Set just before the upgrade ad and cleared when it finishes, so the pause that the ad itself
    /// causes does not close the panel.
    /// </summary>
    private bool watchingAd;
    /// <summary>
    /// The -1 value means no result yet; SetupInfo then shows the placeholder text instead of
    /// looking up a weapon.
    /// </summary>
    private int tier = -1;

    private void OnApplicationPause(bool pause)
    {
        // Going to the background without an ad playing finalizes the box at once, without
        // requesting an interstitial.
        if (pause && !watchingAd)
        {
            CloseWithoutAd();
        }
    }


    private void OnEnable()
    {
        Box.OnMysteryBoxOpened += Show;
        AdsManager.OnUpgradeFinished += AdsManager_OnUpgradeFinished;
        GuiManager.OnClosingCase += GuiManager_OnClosingCase;
    }

    private void OnDisable()
    {
        Box.OnMysteryBoxOpened -= Show;
        AdsManager.OnUpgradeFinished -= AdsManager_OnUpgradeFinished;
        GuiManager.OnClosingCase -= GuiManager_OnClosingCase;

        // Drops any YesNo handlers still attached if the panel is disabled while the dialog is
        // open; removing a handler that was never added does nothing.
        UnregisterFromYesNo();
    }

    private void GuiManager_OnClosingCase()
    {
        if (panel.gameObject.activeSelf)
            Close();
    }

    public void Show(Box box)
    {
        tier = -1;
        upgrade = false;
        this.box = box;
        BoxImage.SetActive(true);
        UnlockingParent.SetActive(false);
        CloseButton.gameObject.SetActive(false);
        SetupInfo();
        panel.gameObject.SetActive(true);
        Curtain.Instance.ShowCurtain();
        SfxManager.Instance.GUITouch.Play();
        Unlock();
    }

    public void Unlock()
    {
        if (unlocking)
            return;

        unlocking = true;
        StartCoroutine(UnlockContainerCoroutine());
    }

    private void Hide()
    {
        tier = -1;
        panel.gameObject.SetActive(false);
        Curtain.Instance.HideCurtain();
        AdsManager.Instance.ShowInterstitial();
    }


    /// <summary>
    /// The parameter min is the lowest tier the reel may roll; the upgrade path passes the current
    /// tier.
    /// </summary>
    IEnumerator UnlockContainerCoroutine(int min = 0)
    {
        CloseButton.gameObject.SetActive(false);

        OpenButton.interactable = false;
        OpenButtonText.text = "Unlocking container...";

        Title.text = "Unlocking";
        Description.text = "Random Weapon";
        Description.color = Color.white;
        Content.transform.localPosition = new Vector3(0, Content.transform.localPosition.y, 0);

        BoxImage.SetActive(false);

        foreach (var wt in WeaponTiles)
        {
            // Random.Range with ints excludes its maximum, so tiers run from the lower bound up to
            // MaxItemLevel. On a first open (tier -1, min 0, BetterCases 0) the bound is max(0, 0,
            // 2, 0) = 2; on an upgrade from tier 3 it is max(3, 4, 2, BetterCases) = 4, so an
            // upgrade always rolls higher.
            var nextTier = UnityEngine.Random.Range(Mathf.Max(min, tier + 1, 2, GlobalManager.Instance.BetterCases), ShopManager.Instance.MaxItemLevel + 1);
            wt.Setup(nextTier);
        }

        // The result is fixed here, before the slide starts, and is read from the second-to-last
        // tile.
        tier = WeaponTiles[WeaponTiles.Length - 2].Tier;

        // The frame waits around activating UnlockingParent leave a frame for the freshly set-up
        // tiles to be laid out before the tween starts.
        yield return null;
        UnlockingParent.SetActive(true);
        yield return null;

        Content.DOLocalMoveX((WeaponTiles.Length - 3) * 440, 1.5f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            // The result is shown only after the slide finishes: the unlocking flag is cleared,
            // the upgrade button is set, the close button appears and SetupInfo now resolves the
            // weapon for tier.
            unlocking = false;
            SetupUpgrade();
            CloseButton.gameObject.SetActive(true);
            SetupInfo();

            SfxManager.Instance.NewItemSound.Play();
        });

        yield return null;
    }

    private void SetupInfo()
    {
        if (tier < 0)
        {
            Title.text = "Random Weapon";
            Description.text = "Tap to open";
            Description.color = Color.white;
        }
        else
        {
            
            var weapon = WeaponsBase.Instance.GetWeapon(tier);
            Title.text = weapon.WeaponName;
            Description.text = weapon.SkinName;
            Description.color = CaseMergeUtils.ColorByRarity(weapon.Rarity);
        }
    }

    private void SetupUpgrade()
    {
        // Three states: at the top tier the button is disabled; with a rewarded ad ready it offers
        // UPGRADE; otherwise it shows LOADING but stays clickable, while CheckAd polls for the ad.
        if (tier >= ShopManager.Instance.MaxItemLevel)
        {
            OpenButtonText.text = "MAX TIER";
            OpenButton.onClick.RemoveAllListeners();
            OpenButton.interactable = false;
        }
        else if(AdsManager.Instance.CanShowRewarded())
        {
            OpenButtonText.text = "<sprite=0>UPGRADE";
            OpenButton.onClick.RemoveAllListeners();
            OpenButton.onClick.AddListener(Upgrade);    
            OpenButton.interactable = true;
        }
        else
        {  
            OpenButtonText.text = "<sprite=0>LOADING";
            OpenButton.onClick.RemoveAllListeners();
            // Upgrade is wired even while loading, so a press before the ad is ready plays the
            // wrong-action sound instead of doing nothing.
            OpenButton.onClick.AddListener(Upgrade);
            OpenButton.interactable = true;
            StartCoroutine(CheckAd());
        }
    }

    public IEnumerator CheckAd()
    {
        // Polls once per frame and stops either when the ad becomes ready or when the panel is
        // hidden; the label is only switched in the first case.
        while(panel.gameObject.activeSelf && !AdsManager.Instance.CanShowRewarded())
        {
            yield return null;
        }

        if(AdsManager.Instance.CanShowRewarded())
        {
            OpenButtonText.text = "<sprite=0>UPGRADE";
            OpenButton.onClick.RemoveAllListeners();
            OpenButton.onClick.AddListener(Upgrade);
            OpenButton.interactable = true;
        }
    }
    
    public void Close()
    {
        if (box != null)
        {
            Debug.Log("open box");
            // box.Open receives tier as it stands, and tier is reset to -1 only after this call.
            box.Open(tier);
            box = null;
        }

        Hide();
    }

    public void CloseWithoutAd()
    {
        if (box != null)
        {
            Debug.Log("open box");
            box.Open(tier);
            box = null;
        }
       
        tier = -1;
        panel.gameObject.SetActive(false);
        Curtain.Instance.HideCurtain();
    }

    public void Upgrade()
    {
        if (AdsManager.Instance.CanShowRewarded())
        {
            // GetInt returns 0 when the key is missing, so the confirmation dialog appears for
            // counts 0, 1 and 2, i.e. three times, and afterwards the ad starts directly. The
            // count rises each time the dialog is shown, whatever the answer.
            if (PlayerPrefs.GetInt("UpgradeInfoShow") < 3)
            {
                RegisterToYesNo();
                YesNoPanel.Instance.ShowUpgrade();
                PlayerPrefs.SetInt("UpgradeInfoShow", PlayerPrefs.GetInt("UpgradeInfoShow") + 1);
            }
            else
            {
                UpgradeIt();
            }
        }
        else
            SfxManager.Instance.GUIWrong.Play();
    }

    private void UpgradeIt()
    {
        watchingAd = true;
        AdsManager.Instance.ShowUpgradeAd();
    }

    void YesNoPanel_OnYes()
    {
        UnregisterFromYesNo();
        UpgradeIt();
    }

    void YesNoPanel_OnNo()
    {
        UnregisterFromYesNo();
    }

    void UnregisterFromYesNo()
    {
        YesNoPanel.OnYes -= YesNoPanel_OnYes;
        YesNoPanel.OnNo -= YesNoPanel_OnNo;
    }

    void RegisterToYesNo()
    {
        YesNoPanel.OnYes += YesNoPanel_OnYes;
        YesNoPanel.OnNo += YesNoPanel_OnNo;
    }

    private void AdsManager_OnUpgradeFinished()
    {
        watchingAd = false;
        // Passing tier as min keeps the new roll above the current result, as traced at the
        // Random.Range call.
        StartCoroutine(UnlockContainerCoroutine(tier));
    }
}
