/*
 * Serializable achievement data: Steps holds the target for each level, Prizes holds the matching
 * reward multiplier, and Level picks the current entry in both.
 */
using System;
using UnityEngine;

[Serializable]
public class Achievement
{
    public string Name;
    public string Description;
    public int[] Steps;
    public double[] Prizes;
    
    public AchievementType AchievementType;
    
    public int Level;

    public Achievement()
    {
    }

    public Achievement(string name, string description, int[] steps, double[] prizes, AchievementType type)
    {
        Name = name;
        Description = description;
        Steps = steps;
        Prizes = prizes;
        AchievementType = type;

        Level = 0;
    }

    public string CurrentDescription
    {
        // Description is a format string: with Steps {10, 15, 20} and Level 1, "Discover {0}
        // Skins" becomes "Discover 15 Skins". Throws once Level is past the last step.
        get { return string.Format(Description, Steps[Level]); }
    }
}
