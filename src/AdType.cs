/// <summary>
/// Ad kinds offered; REWARD (value 0) is the only member.
/// </summary>
public enum AdType
{
    REWARD = 0,
}
