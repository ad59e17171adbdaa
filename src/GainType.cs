/// <summary>
/// The Cock.csv GainType column, as SampleDialog names it: 1 catch, 2 breeding, 3 sign-in.
/// </summary>
public enum GainType
{
    None = 0,
    Catch = 1,
    Mating = 2,
    SignIn = 3,
}
