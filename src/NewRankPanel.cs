/*
 * Opens a rank-up popup on LevelManager.OnLevelUp, showing the current rank name and the one-based
 * level behind a curtain. Hiding it removes the curtain and requests an interstitial ad.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class NewRankPanel : MonoBehaviour {

    public Transform panel;
    public TextMeshProUGUI RankNameText;
    public Image RankImageSpriteRenderer;

    void OnEnable () {
       LevelManager.OnLevelUp += Show;
	}
	

    void OnDisable()
    {
        LevelManager.OnLevelUp -= Show;
    }

    public void Show(int level)
    {
        // Reads the name and level from LevelManager rather than from the argument; the colour tag
        // greys the bracketed level.
        RankNameText.text = string.Format("{0} <color=#4C4C5A>({1})",LevelManager.Instance.CurrentRankName, LevelManager.Instance.CurrentLevel);
        panel.gameObject.SetActive(true);
        Curtain.Instance.ShowCurtain();
    }

    public void Hide()
    {
        panel.gameObject.SetActive(false);
        Curtain.Instance.HideCurtain();
        AdsManager.Instance.ShowInterstitial();
    }

}
