/*
 * Shows offline earnings with an offer to double them through a rewarded ad. When no ad is ready,
 * a coroutine polls each frame and relabels the button once one loads. The first three double
 * attempts go through a yes/no confirmation counted in PlayerPrefs; later attempts start the ad
 * directly. When the ad finishes, the panel hides and OfflineManager adds the money again.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class OfflinePanel : MonoBehaviour {

    public Transform panel;
    public TextMeshProUGUI OfflineEarningText;
    public TextMeshProUGUI ButtonText;

    void OnEnable() {
        AdsManager.OnDoubleOfflineFinished += AdsManager_OnDoubleOfflineFinished;

    }
	

    void OnDisable()
    {
        AdsManager.OnDoubleOfflineFinished -= AdsManager_OnDoubleOfflineFinished;
        // Also drops the yes/no handlers, so a disabled panel does not react to a later answer.
        UnregisterFromYesNo();
    }

    void AdsManager_OnDoubleOfflineFinished()
    {
        Hide();
        OfflineManager.Instance.AddDoubleMoney();
    }

    public void Show()
    {
        OfflineEarningText.text = string.Format( "You earned : {0}\nWatch an ad to double it to\n{1}", NumbersTools.Format(OfflineManager.Instance.IdleTimeMoney), NumbersTools.Format(OfflineManager.Instance.IdleTimeMoney*2));
        if (!AdsManager.Instance.CanShowRewarded())
        {
            StartCoroutine(CheckAd());
            ButtonText.text = "<sprite=0>Loading";
        }
        else
            ButtonText.text = "<sprite=0>Double it!";
        panel.gameObject.SetActive(true);
        Curtain.Instance.ShowCurtain();
    }

    public void Hide()
    {
        panel.gameObject.SetActive(false);
        Curtain.Instance.HideCurtain();
    }

    public void Double()
    {
        if (AdsManager.Instance.CanShowRewarded())
        {
            // The counter rises each time the prompt is shown, so it appears at counts 0, 1 and 2
            // and is skipped after that.
            if (PlayerPrefs.GetInt("DoubleInfoShow")<3)
            {
                RegisterToYesNo();
                YesNoPanel.Instance.ShowDouble();
                PlayerPrefs.SetInt("DoubleInfoShow", PlayerPrefs.GetInt("DoubleInfoShow") +1);
            }
            else
            {
                DoubleIt();
            }
        }
        else
        {
            SfxManager.Instance.GUIWrong.Play();
        }
        
    }

    void YesNoPanel_OnYes()
    {
        // Handlers are removed on either answer, so the next prompt does not call this panel
        // twice.
        UnregisterFromYesNo();
        DoubleIt();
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

    void DoubleIt()
    {
        AdsManager.Instance.ShowDoubleOfflineAd();
    }

    public IEnumerator CheckAd()
    {
        do
        {
            yield return null;
        }
        while (panel.gameObject.activeSelf && !AdsManager.Instance.CanShowRewarded());
        if (AdsManager.Instance.CanShowRewarded())
            ButtonText.text = "<sprite=0>Double it!";
    }
}
