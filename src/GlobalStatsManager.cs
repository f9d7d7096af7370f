/*
 * Tracks progress per case: how many tiers were reached in each case, which cases were opened, and
 * the last item and case found. Awake keeps the first instance, reads "globalstats" from
 * PlayerPrefs as Base64 of UTF-8 JSON or starts empty, replaces null lists and pads both lists
 * from Cases.Instance, so Cases must be ready first. SetupLastItem and OpenCase change the save
 * and write it back at once. The count properties combine the save with Cases, Weapons and
 * CaseRequirementsManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GlobalStatsManager : MonoBehaviour {

    /// <summary>
    /// Both lists are indexed by case ID.
    /// </summary>
    [Serializable]
    public class GlobalStatsSave
    {
        public int LastItem;
        public int LastCase;
        public List<int> UnlockedInCases;
        public List<bool> OpenedCases;
    }

    public static GlobalStatsManager Instance;
    private GlobalStatsSave save;

    void Awake()
    {
        if (GlobalStatsManager.Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            
            if (PlayerPrefs.HasKey("globalstats")) {
                save = GlobalStatsFromBytes(Convert.FromBase64String(PlayerPrefs.GetString("globalstats")));
            } else {
                save = new GlobalStatsSave();
                save.UnlockedInCases = new List<int>();
                save.OpenedCases = new List<bool>();
            }

            // A loaded save can carry null lists; these are replaced before padding.
            if (save.OpenedCases == null) {
                save.OpenedCases = new List<bool>();
            }

            if(save.UnlockedInCases == null) {
                save.UnlockedInCases = new List<int>();
            }

            // Pads each list to one more entry than the case count, so indexing by any case ID is in
            // range.
            while(save.UnlockedInCases.Count <= Cases.Instance.cases.Count) {
                save.UnlockedInCases.Add(0);
            }
            while(save.OpenedCases.Count <= Cases.Instance.cases.Count) {
                save.OpenedCases.Add(false);
            }
        }
    }

    public void Save()
    {
        PlayerPrefs.SetString("globalstats", Convert.ToBase64String(GlobalStatsToBytes(save)));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// caseID must lie within the padded list, otherwise the indexer throws.
    /// </summary>
    public void SetupLastItem(int weaponID, int caseID, int tier) {
        save.LastCase = caseID;
        save.LastItem = weaponID;
        // Stores tier + 1 as the case's unlock count; a lower tier found later leaves a higher
        // count in place.
        save.UnlockedInCases[caseID] = Mathf.Max(save.UnlockedInCases[caseID], tier + 1);

        Save();
    }

    public int AllCases {
        get {
            return Cases.Instance.cases.Count;
        }
    }

    /// <summary>
    /// Example: cases 1 and 2 available plus case 5 gives 1 + 2 + 4 = 7.
    /// </summary>
    public int UnlockedCases {
        get {
            int c = 1; // First Always unlocked
            for(int i=1; i <= 4; i++){ // First four unlocks other cases
                if (CaseRequirementsManager.Instance.CheckIfIsAvailable(i)) {
                    c++;
                }
            }

            if (CaseRequirementsManager.Instance.CheckIfIsAvailable(5)) { // 5 unlocks rest
                c += 4;
            }
            return c;
        }
    }

    public int UnlockedWeapons {
        get {
            // Adds every case's unlock count, e.g. counts 0, 3 and 2 give 5; IAPManager compares
            // this total with its thresholds.
            return save.UnlockedInCases.Sum(x => x);
        }
    }

    public int AllWeapons {
        get {
            return Weapons.Instance.weapons.Count;
        }
    }

    public WeaponData LastItem {
        get {
            // First throws when no weapon has the saved ID; a fresh save holds ID 0.
            return Weapons.Instance.weapons.First(w => w.ID == save.LastItem);
        }
    }

    public CaseData LastCase {
        get {
            // Indexes the case list by position, not by a case field.
            return Cases.Instance.cases[save.LastCase];
        }
    }

    public void OpenCase(int caseID) {
        save.OpenedCases[caseID] = true;
        Save();
    }

    /// <summary>
    /// No bounds check here, unlike IsCaseOpened.
    /// </summary>
    public int CountForCase(int caseID) {
        return save.UnlockedInCases[caseID];
    }

    public bool IsCaseOpened(int caseID) {
        if (save.OpenedCases == null)
        {
            return false;
        }

        // Negative or too large IDs read as not opened instead of throwing.
        if(caseID < 0 || save.OpenedCases.Count <= caseID) {
            return false;
        }

        return save.OpenedCases[caseID];
    }

    #region SAVE_LOAD_HELPER
    /// <summary>
    /// Same JSON and UTF-8 path as GlobalManager, so both saves decode alike.
    /// </summary>
    public byte[] GlobalStatsToBytes(GlobalStatsSave data)
    {
        return System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
    }

    public GlobalStatsSave GlobalStatsFromBytes(byte[] data)
    {
        return JsonUtility.FromJson<GlobalStatsSave>(System.Text.Encoding.UTF8.GetString(data));
    }
    #endregion
}
