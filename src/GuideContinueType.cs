/// <summary>
/// How a Click step is dismissed: a click anywhere, or on the highlighted area only.
/// </summary>
public enum GuideContinueType
{
    ClickAll = 0,
    ClickArea = 1,
}
