/// <summary>
/// Module unlocked by a level: the Gamelevel.csv OpenModule column. A blank cell reads 0, so no module is 0.
/// </summary>
public enum OpenModuleType
{
    None = 0,
    FeedCock = 1,
    Mating = 2,
    Train = 3,
    DailyTask = 4,
    Skill = 5,
}
