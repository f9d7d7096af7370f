/*
 * Shows and hides the purchase panel with a curtain and passes each buy button to IAPManager, then
 * closes the panel. The IAP button appears once ShouldShowIAPButton holds, checked in Awake and
 * after each weapon upgrade.
 */
using UnityEngine;

public class IAPsPanel : MonoBehaviour {

    public Transform panel;
    public Transform IAPButton;

    void OnEnable() {
        Weapon.OnWeaponUpgrade += Weapon_OnWeaponUpgrade;
    }

    void OnDisable() {
        Weapon.OnWeaponUpgrade -= Weapon_OnWeaponUpgrade;
    }

    /// <summary>
    /// Needs IAPManager.Instance already set when this Awake runs.
    /// </summary>
    void Awake() {
        IAPButton.gameObject.SetActive(IAPManager.Instance.ShouldShowIAPButton());
    }

    private void Weapon_OnWeaponUpgrade(int Tier) {
        IAPButton.gameObject.SetActive(IAPManager.Instance.ShouldShowIAPButton());
    }

    public void Show()
    {
        this.panel.gameObject.SetActive(true);
        Curtain.Instance.ShowCurtain();
    }

    public void Hide()
    {
        this.panel.gameObject.SetActive(false);
        Curtain.Instance.HideCurtain();
    }

    public void BuyBetterCases1() {
        IAPManager.Instance.BuyBetterCases1();
        Hide();
    }

    public void BuyBetterCases2() {
        IAPManager.Instance.BuyBetterCases2();
        Hide();
    }

    public void BuyBetterCases3() {
        IAPManager.Instance.BuyBetterCases3();
        Hide();
    }

    public void BuyFasterCases() {
        IAPManager.Instance.BuyFasterCases();
        Hide();
    }

    public void BuyMoreMystery1() {
        IAPManager.Instance.BuyMoreMystery1();
        Hide();
    }

    public void BuyMoreMystery2() {
        IAPManager.Instance.BuyMoreMystery2();
        Hide();
    }
}
