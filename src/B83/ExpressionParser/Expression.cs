// Completes B83's ExpressionParser library (beside Operations.cs and IValue.cs) from its callers in src.
namespace B83.ExpressionParser
{
    /// <summary>
    /// A parsed expression; Value evaluates its tree.
    /// </summary>
    public class Expression : IValue
    {
        /// <summary>
        /// Root of the tree built by ExpressionParser; Value and ToString throw
        /// NullReferenceException while it is unset.
        /// </summary>
        public IValue ExpressionTree { get; set; }

        public double Value
        {
            get { return ExpressionTree.Value; }
        }

        public override string ToString()
        {
            return ExpressionTree.ToString();
        }
    }

    public class Number : IValue
    {
        private double m_Value;

        public Number(double aValue)
        {
            m_Value = aValue;
        }

        public double Value
        {
            get { return m_Value; }
        }

        public override string ToString()
        {
            // Invariant culture always writes '.' as the decimal separator, so 2.5 prints as "2.5"
            // whatever the locale.
            return m_Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class OperationNegate : IValue
    {
        private IValue m_Value;

        public OperationNegate(IValue aValue)
        {
            m_Value = aValue;
        }

        public double Value
        {
            // The operand is evaluated again on every read, because nothing here caches the
            // result.
            get { return -m_Value.Value; }
        }

        public override string ToString()
        {
            // For example, negating Number 3 prints "( -3 )".
            return "( -" + m_Value + " )";
        }
    }

    public class OperationReciprocal : IValue
    {
        private IValue m_Value;

        public OperationReciprocal(IValue aValue)
        {
            m_Value = aValue;
        }

        public double Value
        {
            // Double division does not throw on zero: 1.0 / 0 gives +Infinity and 1.0 / -0.0 gives
            // -Infinity.
            get { return 1.0 / m_Value.Value; }
        }

        public override string ToString()
        {
            return "( 1/" + m_Value + " )";
        }
    }
}
