/*
 * Holds the player's money and an income rate derived from the active weapons. The rate is
 * recomputed on start and whenever any weapon is opened or upgraded. Each value raises its own
 * change event so listeners can refresh.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MoneyManager : MonoBehaviour
{
    public static event MoneyChanged OnMoneyChanged;
    public delegate void MoneyChanged();

    public static event MoneyPerSecChanged OnMoneyPerSecChanged;
    public delegate void MoneyPerSecChanged();

    public static MoneyManager Instance;

    void Awake()
    {
        Instance = this;
    }


    public double Money { get; private set; }
    public double MoneyPerSec { get; private set; }

    
    void Start()
    {
        CheckMoneyPerSec();
    }

    void OnEnable()
    {

        Weapon.OnWeaponOpened += Weapon_OnWeaponChanged;

        Weapon.OnWeaponUpgrade += Weapon_OnWeaponChanged;

    }

    void OnDisable()
    {
        Weapon.OnWeaponOpened -= Weapon_OnWeaponChanged;
        Weapon.OnWeaponUpgrade -= Weapon_OnWeaponChanged;
    }

    void Weapon_OnWeaponChanged(int Tier)
    {
        CheckMoneyPerSec();
    }

    public void AddMoney(double amount)
    {
        Money += amount;
        if (OnMoneyChanged != null)
            OnMoneyChanged();
    }

    public void CheckMoneyPerSec()
    {
        double moneyPerSec = 0;
        // Sums the per-tier earnings of every active pooled weapon and divides by three; two
        // weapons earning 30 and 60 give 30 per second.
        foreach (Weapon w in AbstractPool<Weapon>.Instance.ActiveElements())
        {
            moneyPerSec += WeaponsBase.Instance.EarningsPerTier[w.Tier];
        }
        MoneyPerSec = moneyPerSec / 3f;
        if (OnMoneyPerSecChanged != null)
            OnMoneyPerSecChanged();
    }
}
