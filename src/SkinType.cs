/// <summary>
/// Four skin kinds; Scene builds a matching item subclass for each.
/// </summary>
public enum SkinType
{
    Color,
    Multiple,
    Condition,
    Shareable
}
