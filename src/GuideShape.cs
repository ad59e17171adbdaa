/// <summary>
/// Shape values for a guide step; Rect is 0, the type's default.
/// </summary>
public enum GuideShape
{
    Rect = 0,
    Circle = 1,
}
