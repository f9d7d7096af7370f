/// <summary>
/// Categories of tracked player activity, from skins discovered to mystery boxes opened.
/// </summary>
public enum AchievementType
{
    SkinsDiscovered,
    RankLevel,
    BoxesBought,
    MergesDone,
    BoxButtonTapped,
    BoxesOpened,
    MysteryBoxesOpened
}
