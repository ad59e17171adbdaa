/// <summary>
/// Growth keys of a cock. ApiHelper walks Enum.GetValues and reads all four, so no other member may be added.
/// </summary>
public enum CockPropertyType
{
    Hp = 0,
    Attack = 1,
    Defense = 2,
    Momentum = 3,
}
