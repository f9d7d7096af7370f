/*
 * Holds the shared achievement list and measures progress against the counters in StatsManager. A
 * list that is already filled is kept; otherwise Start adds seven defaults, each with three steps.
 * AchievementCompleted turns a counter into a fraction of the current step. The item rows, the
 * panel's polling coroutine and CompleteAchievement all act on that fraction being 1 or more.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsManager : MonoBehaviour
{
    public static AchievementsManager Instance;

    public List<Achievement> Achievements;

    public List<Sprite> RankSprites;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Defaults are created only when nothing was assigned, so a list that is already present
        // keeps its levels and steps.
        if (Achievements == null || Achievements.Count == 0)
        {
            Achievements = new List<Achievement>();

            // Prizes are multiplied by MoneyPerSec in the item rows; they are not fixed amounts.
            Achievements.Add(new Achievement("Explorer", "Discover {0} Skins", new int[] { 10, 15, 20 }, new double[] { 100, 200, 300},AchievementType.SkinsDiscovered));
            Achievements.Add(new Achievement("Rank", "Achieve {0} Rank", new int[] { 10, 15, 20 }, new double[] { 100, 200, 300 }, AchievementType.RankLevel));
            Achievements.Add(new Achievement("Spender", "Buy {0} Cases", new int[] { 50, 500, 5000 }, new double[] { 100, 200, 300 }, AchievementType.BoxesBought));
            Achievements.Add(new Achievement("Merger", "Merge {0} Weapons", new int[] { 1200, 12000, 120000 }, new double[] { 100, 200, 300 }, AchievementType.MergesDone));
            Achievements.Add(new Achievement("Tapper", "Tap case {0} times", new int[] { 700, 7000, 70000 }, new double[] { 100, 200, 300 }, AchievementType.BoxButtonTapped));
            Achievements.Add(new Achievement("Unlocker", "Unlock {0} cases", new int[] { 300, 3000, 30000 }, new double[] { 100, 200, 300 }, AchievementType.BoxesOpened));
            Achievements.Add(new Achievement("Random Hero", "Unlock {0} random cases", new int[] { 40, 160, 800 }, new double[] { 100, 200, 300 }, AchievementType.MysteryBoxesOpened));
        }
    }

    public float AchievementCompleted(Achievement a)
    {
        // Finished achievements report 0, so they never count as claimable and Steps is never read
        // past its third entry.
        if (a.Level >= 3)
        {
            return 0;
        }

        switch (a.AchievementType)
        {
            case AchievementType.SkinsDiscovered:
                // The cast avoids integer division: 12 skins against a step of 10 gives 1.2, which
                // counts as complete, and 5 gives 0.5 for the progress bar.
                return StatsManager.Instance.SkinsDiscovered/(float)a.Steps[a.Level];
            case AchievementType.RankLevel:
                return StatsManager.Instance.RankLevel / (float)a.Steps[a.Level];
            case AchievementType.BoxesBought:
                return StatsManager.Instance.BoxesBought / (float)a.Steps[a.Level];
            case AchievementType.MergesDone:
                return StatsManager.Instance.MergesDone / (float)a.Steps[a.Level];
            case AchievementType.BoxButtonTapped:
                return StatsManager.Instance.BoxButtonTapped / (float)a.Steps[a.Level];
            case AchievementType.BoxesOpened:
                return StatsManager.Instance.BoxesOpened / (float)a.Steps[a.Level];
            case AchievementType.MysteryBoxesOpened:
                return StatsManager.Instance.MysteryBoxesOpened / (float)a.Steps[a.Level];

            default:
                // Reached only for a type that none of the cases above covers.
                throw new ArgumentOutOfRangeException();
        }
    }

    public void CompleteAchievement(Achievement a)
    {
        if (AchievementCompleted(a) < 1)
        {
            return;
        }

        // Advances the level without paying a prize. The level-3 cap still holds because
        // AchievementCompleted returns 0 there.
        a.Level++;
    }

    /// <summary>
    /// True when any achievement is ready to claim; the loop stops at the first one it finds.
    /// </summary>
    public bool CheckAchievements()
    {
        foreach (var a in Achievements)
        {
            if (AchievementCompleted(a) >= 1)
            {
                return true;
            }
        }

        return false;
    }

    void Update()
    {
        // The A key runs the check and discards its result.
        if (Input.GetKeyDown(KeyCode.A))
        {
            CheckAchievements();
        }
    }


}
