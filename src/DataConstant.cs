/// <summary>
/// Ad position labels that DataAnalyticsManager.GetPositionType matches by value to choose a report
/// category, plus building type labels. The fields are static and not readonly, so reassigning one
/// changes every later match.
/// </summary>
public class DataConstant
{
    public static string AdPosition_AdBoxReward = "广告宝箱";
    public static string AdPosition_BoostMorale = "提升战力";
    public static string AdPosition_CatchAddTime = "抓捕延时";
    public static string AdPosition_StageReward = "关卡三倍奖励";
    public static string AdPosition_CatchGoldEgg = "金鸡报晓";
    public static string AdPosition_RecoverStageEnergy = "恢复关卡体力";
    public static string AdPosition_SkipHatchTime = "跳过孵化时间";
    public static string AdPosition_TrainSpeed = "训练加速";
    public static string AdPosition_RecoverCatchEnergy = "恢复抓捕体力";

    public static string BuildType_Train = "训练场";
    public static string BuildType_Catch = "抓捕场";
    public static string BuildType_Mating = "孵化屋";
}
