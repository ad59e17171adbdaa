/// <summary>
/// Kinds of guide step; Click is 0, so it is the default.
/// </summary>
public enum GuideType
{
    Click = 0,
    Dialogue = 1,
    Draw = 2,
}
