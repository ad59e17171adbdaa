/// <summary>
/// The Props.csv Type column; currencies use None.
/// </summary>
public enum PropsType
{
    None = 0,
    Feeding = 1,
    CatchEnergy = 2,
}
