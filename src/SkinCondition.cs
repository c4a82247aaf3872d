/// <summary>
/// Kill, Level, Survive or TotalKill: what a Condition skin's limit measures.
/// </summary>
public enum SkinCondition
{
    Kill,
    Level,
    Survive,
    TotalKill
}
