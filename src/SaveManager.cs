/*
 * Stores and restores one case's progress in PlayerPrefs. LoadCase reads the entry for the case
 * number, applies it to the money, level, pool, shop, stats and achievement managers and marks the
 * case loaded. SaveCase snapshots the same managers into a CaseSave, serializes it with
 * BinaryFormatter and stores it as Base64 text. Each save reschedules itself 30 seconds ahead, and
 * a save is refused until a load has finished.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveManager : MonoBehaviour {
    public static SaveManager Instance;

    public CaseSave save;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        LoadCase(GlobalManager.Instance.CaseNumber);
        // Starts the timed save cycle; SaveCase queues the next one each time it completes.
        Invoke("SaveCase", 30f);
    }

    #region Saving/Loading

    public void SaveCase()
    {
        int caseNumber = GlobalManager.Instance.CaseNumber;

        // CaseLoaded is only set at the end of LoadCase, so stored data is not overwritten before
        // it has been applied; returning here also skips the rescheduling below.
        if (!GameManager.Instance.CaseLoaded)
            return;

        save = new CaseSave(
            MoneyManager.Instance.Money,
            LevelManager.Instance.CurrentLevel,
            LevelManager.Instance.MaxWeaponTier,
            LevelManager.Instance.CurrentPoints,
            AbstractPool<Weapon>.Instance.ActiveElements(),
            AbstractPool<Box>.Instance.ActiveElements(),
            ShopManager.Instance.ItemLevels,
            StatsManager.Instance.BoxesBought,
            StatsManager.Instance.MergesDone,
            StatsManager.Instance.BoxButtonTapped,
            StatsManager.Instance.BoxesOpened,
            StatsManager.Instance.MysteryBoxesOpened,
            AchievementsManager.Instance.Achievements
        );

        PlayerPrefs.SetString("case" + caseNumber, Convert.ToBase64String(CaseToBytes(save)));
        PlayerPrefs.Save();

        // Cancelling first leaves a single pending save, so a save triggered from elsewhere pushes
        // the next autosave a full 30 seconds out instead of adding a second timer.
        CancelInvoke("SaveCase");
        Invoke("SaveCase", 30f);
    }

    public void LoadCase(int caseNumber)
    {
        if (PlayerPrefs.HasKey("case" + caseNumber))
        {
            // A bad Base64 string or a refused type throws here, before any manager is touched, so
            // a failed load applies no state and leaves CaseLoaded unchanged.
            save = CaseFromBytes(Convert.FromBase64String(PlayerPrefs.GetString("case" + caseNumber)));
        }
        else
        {
            save = new CaseSave();
        }

        // Adds the saved amount to whatever the money manager already holds rather than replacing
        // it.
        MoneyManager.Instance.AddMoney(save.Money);
        LevelManager.Instance.Setup(save.Level, save.Points);
        LevelManager.Instance.MaxWeaponTier = save.MaxWeaponTier > 0 ? save.MaxWeaponTier : -1;//Hack (max pro tymhle inicializaci neni 0, ale -1)
        
        GroundManager.Instance.SetGrounds(save.Level-1);

        foreach (WeaponSave weaponSave in save.Weapons)
        {
            // Entries whose tile number does not resolve to a tile are skipped rather than placed.
            if (GroundManager.Instance.TileByNumber(weaponSave.TileNumber))
            {
                AbstractPool<Weapon>.Instance.Next().OpenSilently(GroundManager.Instance.TileByNumber(weaponSave.TileNumber), weaponSave.Tier);
            }
        }

        foreach (BoxSave box in save.Boxes)
        {
            if (GroundManager.Instance.TileByNumber(box.TileNumber))
            {
                AbstractPool<Box>.Instance.Next().DropSilently(GroundManager.Instance.TileByNumber(box.TileNumber), box.Tier, box.IsMysteryBox);
            }
        }

        // Assigns the saved list object itself; from a default CaseSave this is null, since that
        // constructor leaves it unset.
        ShopManager.Instance.ItemLevels = save.ShopItemLevels;
        StatsManager.Instance.BoxesBought = save.StatsBuildingsBought;
        StatsManager.Instance.MergesDone = save.StatsMergesDone;
        StatsManager.Instance.BoxButtonTapped = save.StatsBoxButtonTapped;
        StatsManager.Instance.BoxesOpened = save.StatsBoxesOpened;
        StatsManager.Instance.MysteryBoxesOpened = save.StatsMysteryBoxesOpened;
        AchievementsManager.Instance.Achievements = save.Achievements;

        OfflineManager.Instance.LastSavedDeviceUptime = save.DeviceUptime;

        GameManager.Instance.CaseLoaded = true;
    }

    /// <summary>
    /// Reads only the saved device uptime for the offline manager, touching no money, level or
    /// board state, though it still replaces the cached save field.
    /// </summary>
    public void LoadIdleTime(int caseNumber)
    {
        if (PlayerPrefs.HasKey("case" + caseNumber))
        {
            save = CaseFromBytes(Convert.FromBase64String(PlayerPrefs.GetString("case" + caseNumber)));
        }
        else
        {
            save = new CaseSave();
        }

        OfflineManager.Instance.LastSavedDeviceUptime = save.DeviceUptime;
    }

    public byte[] CaseToBytes(CaseSave data)
    {
        using (var stream = new MemoryStream())
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, data);
            return stream.ToArray();
        }
    }

    public CaseSave CaseFromBytes(byte[] data)
    {
        using (var stream = new MemoryStream())
        {
            var formatter = new BinaryFormatter();
            // With the binder set, every type name stored in the data is resolved through
            // BindToType, and deserialization stops with an exception at the first one refused.
            formatter.Binder = new SaveBinder();
            // The bytes are copied in and the stream is rewound, because Deserialize reads from
            // the current position, which after the write is the end.
            stream.Write(data, 0, data.Length);
            stream.Seek(0, SeekOrigin.Begin);
            return (CaseSave)formatter.Deserialize(stream);
        }
    }

    /// <summary>
    /// Only lets save data types, plain values and generic collections of them be deserialized.
    /// </summary>
    private sealed class SaveBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Unexpected type in save data: " + typeName);
            return type;
        }

        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            // Checked before the assembly test, so delegate types declared in the game's own
            // assembly are refused too.
            if (typeof(Delegate).IsAssignableFrom(type))
                return false;
            // Every generic argument must pass before the open definition is judged; e.g.
            // List<WeaponSave> needs WeaponSave (game assembly) and List<> (core library,
            // System.Collections.Generic).
            if (type.IsGenericType)
            {
                foreach (Type argument in type.GetGenericArguments())
                    if (!IsAllowed(argument))
                        return false;
                type = type.GetGenericTypeDefinition();
            }
            // Any type from the same assembly as SaveManager is accepted, which covers the save
            // block classes below.
            if (type.Assembly == typeof(SaveManager).Assembly)
                return true;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(TimeSpan)
                || (type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic");
        }
    }

    #endregion


    #region Save data blocks
    [Serializable]
    public class CaseSave
    {
        public int Level = 1;
        public double Money;
        public int MaxWeaponTier;
        public int Points;
        public List<WeaponSave> Weapons;
        public List<BoxSave> Boxes;
        public List<int> ShopItemLevels;
        public int StatsBuildingsBought;
        public int StatsMergesDone;
        public int StatsBoxButtonTapped;
        public int StatsBoxesOpened;
        public int StatsMysteryBoxesOpened;
        public List<Achievement> Achievements;
        public double DeviceUptime;

        /// <summary>
        /// Gives an empty board: Level keeps its initializer of 1, both lists are empty, and shop
        /// levels and achievements stay null.
        /// </summary>
        public CaseSave() {
            Weapons = new List<WeaponSave>();
            Boxes = new List<BoxSave>();
        }

        public CaseSave(
            double money,
            int level,
            int maxWeaponTier,
            int points,
            List<Weapon> weapons,
            List<Box> boxes,
            List<int> shopItemLevels,
            int statsBuildingsBought,
            int statsMergesDone,
            int statsBoxButtonTapped,
            int statsBoxesOpened,
            int statsMysteryBoxesOpened,
            List<Achievement> achievements
            )
        {
            Money = money;
            Level = level;
            MaxWeaponTier = maxWeaponTier;
            Points = points;

            // Live weapons and boxes are reduced to tier and tile number, which is all LoadCase
            // needs to place them again.
            Weapons = new List<WeaponSave>();
            foreach (Weapon w in weapons)
                Weapons.Add(new WeaponSave(w.Tier, w.CurrentTile.Number));

            Boxes = new List<BoxSave>();
            foreach (Box b in boxes)
                Boxes.Add(new BoxSave(b.Tier, b.CurrentTile.Number, b.IsMystery));

            // Stored by reference, so this snapshot shares the list with the shop manager until it
            // is serialized.
            ShopItemLevels = shopItemLevels;

            StatsBuildingsBought = statsBuildingsBought;
            StatsMergesDone = statsMergesDone;
            StatsBoxButtonTapped = statsBoxButtonTapped;
            StatsBoxesOpened = statsBoxesOpened;
            StatsMysteryBoxesOpened = statsMysteryBoxesOpened;

            Achievements = achievements;

            DeviceUptime = IdleTimer.GetElapsedTime();
        }
    }

    [Serializable]
    public class WeaponSave
    {
        public int Tier;
        public int TileNumber;

        public WeaponSave()
        {

        }
        public WeaponSave(int tier, int tileNumber)
        {
            Tier = tier;
            TileNumber = tileNumber;
        }
    }

    [Serializable]
    public class BoxSave
    {
        public int Tier;
        public int TileNumber;
        public bool IsMysteryBox;

        public BoxSave()
        {

        }

        public BoxSave(int tier, int tileNumber, bool mysteryBox)
        {
            Tier = tier;
            TileNumber = tileNumber;
            IsMysteryBox = mysteryBox;
        }
    }
    #endregion
}
