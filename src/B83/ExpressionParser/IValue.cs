/*
 * Exposes one read-only double through the Value property, which has no setter.
 */
namespace B83.ExpressionParser
{
    public interface IValue
    {
        double Value { get; }
    }
}
