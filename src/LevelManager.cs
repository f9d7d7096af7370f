/*
 * Tracks the player's rank. Weapon open and upgrade events add points, and reaching the threshold
 * in _pointsPerLevel advances the level and raises OnLevelUp. A new highest weapon tier raises
 * OnMaxWeaponTierChanged, records the item in global stats and sends analytics progression events.
 * Setup takes a one-based level, while the stored level is zero-based and indexes the per-level
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;


public class LevelManager : MonoBehaviour
{

    public static LevelManager Instance;

    public static event LevelUp OnLevelUp;
    public delegate void LevelUp(int currentLevel);

    public static event PointsChanged OnPointsChanged;
    public delegate void PointsChanged();

    public static event MaxWeaponTierChanged OnMaxWeaponTierChanged;
    public delegate void MaxWeaponTierChanged();

    [SerializeField]
    List<int> _pointsPerLevel;

    [SerializeField]
    List<Sprite> _levelImages;

    [SerializeField]
    List<string> _levelNames;

    public int CurrentPoints
    {
        get
        {
            return _currentPoints;
        }
    }

    int _currentPoints;

    public int CurrentLevel
    {
        get
        {
            return _currentLevel+1;
        }
    }

    int _currentLevel;

    public int NextLevel
    {
        get
        {
            return _currentLevel+1;
        }
    }

    /// <summary>
    /// Reads index _currentLevel+1, so at level 1 (_currentLevel 0) the threshold is
    /// _pointsPerLevel[1].
    /// </summary>
    public int PointForNextLevel
    {
        get
        {
             return _pointsPerLevel[NextLevel];
        }
    }

    public Sprite CurrentRankImage
    {
        get { 
            // Levels past the end of the list reuse its last sprite.
            return _currentLevel<_levelImages.Count? _levelImages[_currentLevel] : _levelImages[_levelImages.Count-1];
        }
    }

    public string CurrentRankName
    {
        get
        {
            return _currentLevel < _levelNames.Count ? _levelNames[_currentLevel] : _levelNames[_levelNames.Count - 1];
        }
    }

    /// <summary>
    /// Starts at -1 so the first weapon of any tier from 0 up counts as a new maximum.
    /// </summary>
    public int MaxWeaponTier = -1;
   

    void Awake()
    {
        Instance = this;
    }

  

    public void Setup(int level, int points)
    {
        _currentLevel = level-1;
        _currentPoints = points;
    }

    void OnEnable()
    {
        Weapon.OnWeaponUpgrade += Weapon_OnWeaponUpgrade;
        Weapon.OnWeaponOpened += Weapon_OnWeaponOpened;

    }



    void OnDisable()
    {
        Weapon.OnWeaponUpgrade -= Weapon_OnWeaponUpgrade;
        Weapon.OnWeaponOpened -= Weapon_OnWeaponOpened;

    }



    void Weapon_OnWeaponUpgrade(int tier)
    {
        AddPoint(tier);
        CheckTier(tier);
    }

    /// <summary>
    /// A tier equal to or lower than the stored maximum changes nothing.
    /// </summary>
    void CheckTier(int tier)
    {
        if (tier > MaxWeaponTier)
        {
            MaxWeaponTier = tier;
            if (OnMaxWeaponTierChanged != null)
                OnMaxWeaponTierChanged();
            GlobalStatsManager.Instance.SetupLastItem(WeaponsBase.Instance.GetWeapon(tier).ID, GlobalManager.Instance.CaseNumber, MaxWeaponTier);
            SocialManager.Instance.ReportUnlockedWeapons();


            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(
                   GameAnalyticsSDK.GAProgressionStatus.Complete,
                   string.Format("Case{0}",GlobalManager.Instance.CaseNumber),
                     string.Format("Tier{0}", MaxWeaponTier)
                   );

            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(
                GameAnalyticsSDK.GAProgressionStatus.Complete,
                "WeaponsUnlocked",
                  GlobalStatsManager.Instance.UnlockedWeapons
                );


        }

    }

    void Weapon_OnWeaponOpened(int tier)
    {
        // Opening tier n awards 1+2+…+n points, so tier 4 gives 10 and tier 0 gives none.
        int extraPoints = 0;
        for (int i = tier; i>0;i--)
        {
            extraPoints += i;
        }
        AddPoint(extraPoints);
        CheckTier(tier);
    }

    void AddPoint(int points)
    {
      
        _currentPoints += points;
        // At most one level is gained per award, even if the total covers several thresholds; the
        // remainder is checked on the next award.
        if (_currentPoints>= PointForNextLevel)
        {
            UpgradeLevel();
        }
        if (OnPointsChanged != null)
            OnPointsChanged();
    }

    void UpgradeLevel()
    {
        // With five thresholds the level stops rising once CurrentLevel reaches 4, and points then
        // keep accumulating.
        if (CurrentLevel>= _pointsPerLevel.Count-1)
        {
            return;
        }
        Debug.Log("UpgradeLevel");
        // Subtracted before the increment, since PointForNextLevel depends on _currentLevel: 120
        // points against a threshold of 100 leaves 20.
        _currentPoints -= PointForNextLevel;
        _currentLevel++;
        if (OnLevelUp != null)
            OnLevelUp(CurrentLevel);
    }
}
