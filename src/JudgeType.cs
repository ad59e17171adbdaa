/// <summary>
/// Comparison of MathHelper.IsJudgeTrue (left against right).
/// </summary>
public enum JudgeType
{
    GT = 0,
    LT = 1,
    E = 2,
    GTE = 3,
    LTE = 4,
    NE = 5,
}
