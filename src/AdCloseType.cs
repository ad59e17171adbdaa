/// <summary>
/// How a reward video ended; only FINISHED grants the reward.
/// </summary>
public enum AdCloseType
{
    FINISHED = 0,
    CLOSE = 1,
    LOAD_FAILED = 2,
}
