/// <summary>
/// State of a catch round; the default None means no round is running.
/// </summary>
public enum CatchProgressType
{
    None = 0,
    Playing = 1,
    Pause = 2,
    End = 3,
}
