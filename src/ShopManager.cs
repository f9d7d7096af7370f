/*
 * Sells boxes of a chosen weapon tier: BuyItem checks for a free slot and enough money, drops the
 * box, charges the price and raises that tier's level, and each level multiplies the tier's base
 * price again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShopManager : MonoBehaviour
{
    public static ShopManager Instance;

    [HideInInspector]
    public List<int> ItemLevels;

    public int MaxItemLevel
    {
        get
        {
            // A max weapon tier of 4 or lower gives 0 or less, below MinItemLevel, so nothing is
            // on sale yet.
            return LevelManager.Instance.MaxWeaponTier - 4;
        }
    }

    public const int MinItemLevel = 1;
    
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (ItemLevels == null)
            ItemLevels = new List<int>();

        // Pads with level 0 until there is an entry for every tier index from 0 to WeaponsCount.
        while (ItemLevels.Count <= WeaponsBase.Instance.WeaponsCount)
            ItemLevels.Add(0);
    }

    public delegate void ItemBought(int tier);

    public static event ItemBought OnItemBought;

    public void BuyItem(int tier)
    {
        if (!GroundManager.Instance.CanDropBox())
        {
            FindObjectOfType<InfoPanel>().Show("Not enough slots.");
            SfxManager.Instance.GUIWrong.Play();
            return;
        }

        if (MoneyManager.Instance.Money >= Price(tier))
        {
            GroundManager.Instance.DropBox(tier, false);
            MoneyManager.Instance.AddMoney(-Price(tier));
            // Incremented after charging, so this purchase costs the current level's price and the
            // next one costs more.
            ItemLevels[tier]++;

            if(OnItemBought != null)
            {
                OnItemBought(tier);
            }

            SfxManager.Instance.GUITouch.Play();
        }
        else
        {
            SfxManager.Instance.GUIWrong.Play();
        }
    }

    public double Price(int tier)
    {
        return WeaponsBase.Instance.ShopPrices[tier] * System.Math.Pow(WeaponsBase.ShopMultiplier, ItemLevels[tier]);
    }
}
