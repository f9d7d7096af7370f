/// <summary>
/// Item rarity tiers, whose values rise in declaration order from ConsumerGrade to Contraband.
/// </summary>
public enum Rarity
{
    ConsumerGrade, 
    IndustrialGrade,
    MilSpec,
    Restricted,
    Classified,
    Covert,
    Contraband
}
