/*
 * Per-scene lookup for the case picked in GlobalManager. Awake selects the CaseData whose ID
 * equals CaseNumber, or loads the Preload scene and leaves Instance unset when GlobalManager is
 * missing. Tiers are indexes into that case's list of weapon IDs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WeaponsBase : MonoBehaviour
{
    public static WeaponsBase Instance;
    public List<float> EarningsPerTier;
    
    public List<float> ShopPrices;
    public const double ShopMultiplier = 1.15;

    private CaseData currentCase;
    
    public int WeaponsCount
    {
        get { return currentCase.Weapons.Count; }
    }

    public Sprite CaseImage
    {
        get { return currentCase.Image; }
    }

    private void Awake()
    {
        if (GlobalManager.Instance == null)
        {
            SceneManager.LoadScene("Preload");
            return;
        }
        
        Instance = this;
        currentCase = Cases.Instance.cases.First(c => c.ID == GlobalManager.Instance.CaseNumber);
    }

    public WeaponData GetWeapon(int tier)
    {
        // Tier t maps to the Weapons entry whose ID equals currentCase.Weapons[t]; a tier outside
        // the list throws, and First throws when no ID matches.
        return Weapons.Instance.weapons.First(w => w.ID == currentCase.Weapons[tier]);
    }
}
