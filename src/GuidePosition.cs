/// <summary>
/// Placement values for a guide step: Center 0, Top 1, Bottom 2.
/// </summary>
public enum GuidePosition
{
    Center = 0,
    Top = 1,
    Bottom = 2,
}
