/// <summary>
/// State of a daily task reward; saved in UserModel.mDailyTaskRewards.
/// </summary>
public enum TaskStatus
{
    None = 0,
    ReceiveReward = 1,
}
