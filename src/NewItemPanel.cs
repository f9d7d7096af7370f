/*
 * Shows a popup for the new highest weapon tier whenever LevelManager raises
 * OnMaxWeaponTierChanged. Each listed image is tinted with that weapon's rarity colour, and a
 * curtain goes behind the panel. Closing hides both and requests an interstitial ad.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NewItemPanel : MonoBehaviour {

    public Transform panel;
    public WeaponTileUI weapon;
    public Image[] ChangeRarityColor;

    void OnEnable () {
        LevelManager.OnMaxWeaponTierChanged += Show;
	}
	

    void OnDisable()
    {
        LevelManager.OnMaxWeaponTierChanged -= Show;
    }

    public void Show()
    {
       // The tier is read from LevelManager because the event carries no argument.
       weapon.Setup(LevelManager.Instance.MaxWeaponTier);
        foreach (var element in ChangeRarityColor)
        {
            element.color = CaseMergeUtils.ColorByRarity(WeaponsBase.Instance.GetWeapon(LevelManager.Instance.MaxWeaponTier).Rarity);
        }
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
