/// <summary>
/// Operation of MathHelper.GetOperatorResult on an attribute.
/// </summary>
public enum OperatorType
{
    Increase = 0,
    Reduce = 1,
    Multiply = 2,
    Divide = 3,
    Equal = 4,
    Modulo = 5,
}
