/// <summary>
/// The BuildingTip.csv BuildigType column.
/// </summary>
public enum BuildingType
{
    None = 0,
    Catch = 1,
    Mating = 2,
    Train = 3,
}
