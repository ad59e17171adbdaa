using System.Collections.Generic;
using System.Linq;

namespace B83.ExpressionParser
{

    /// <summary>
    /// An operation that will sum all given IValues
    /// </summary>
    public class OperationSum : IValue
    {
        /// <summary>
        /// Always flat. Inner sums are merged at construction, e.g. Sum(a, Sum(b, c)) holds [a, b,
        /// c].
        /// </summary>
        private IValue[] m_Values;

        /// <summary>
        /// Creates a new operation that will sum all given IValues.
        /// If one of the IValues itself is a OperationSum, the operations
        /// will be merged into one OperationSum
        /// </summary>
        /// <param name="aValues">a list of IValues to sum</param>
        public OperationSum(params IValue[] aValues)
        {
            var list = new List<IValue>(aValues.Length);
            foreach (var v in aValues)
            {
                var o = v as OperationSum;
                if (o == null)
                    list.Add(v);
                else
                    list.AddRange(o.m_Values);
            }
            m_Values = list.ToArray();
        }

        /// <summary>
        /// The summed up value of all IValues
        /// </summary>
        public double Value
        {
            // An empty sum evaluates to 0.
            get { return m_Values.Select((v) => v.Value).Sum(); }
        }

        /// <summary>
        /// Creates a sum with all elements joined. Useful for debugging
        /// </summary>
        public override string ToString()
        {
            return "( " + string.Join(" + ", m_Values.Select((v) => v.ToString()).ToArray()) + " )";
        }
    }

    /// <summary>
    /// An operation that will multiply all given IValues
    /// </summary>
    public class OperationProduct : IValue
    {
        /// <summary>
        /// Unlike OperationSum, nested products are kept as they are, not merged.
        /// </summary>
        private IValue[] m_Values;
        /// <summary>
        /// Creates a new operation that will multiply all given IValues.
        /// </summary>
        /// <param name="aValues">a list of IValues to multiply</param>
        public OperationProduct(params IValue[] aValues)
        {
            // The array is kept as given. With an explicit array argument, later changes to it
            // show up here.
            m_Values = aValues;
        }
        /// <summary>
        /// The multiplied value of all given IValues
        /// </summary>
        public double Value
        {
            // Aggregate has no seed, so an empty product throws InvalidOperationException; at
            // least one value is required.
            get { return m_Values.Select((v) => v.Value).Aggregate((v1, v2) => v1 * v2); }
        }
        /// <summary>
        /// Creates a product with all elements joined. Useful for debugging
        /// </summary>
        public override string ToString()
        {
            return "( " + string.Join(" * ", m_Values.Select((v) => v.ToString()).ToArray()) + " )";
        }
    }

    /// <summary>
    /// Holds a queue of IValues internally.
    /// Useful for passing multiple parameters to functions
    /// </summary>
    public class MultiParameterList : IValue
    {
        private IValue[] m_Values;
        /// <summary>
        /// Creates a new value holding the given parameters
        /// </summary>
        public MultiParameterList(params IValue[] aValues)
        {
            m_Values = aValues;
        }

        /// <summary>
        /// The array of parameters
        /// </summary>
        public IValue[] Parameters
        {
            get { return m_Values; }
        }

        /// <summary>
        /// Currently always to the value of the first parameter or 0
        /// </summary>
        public double Value
        {
            get
            {
                // Select is lazy, so only the first parameter is evaluated. An empty list gives 0.
                return m_Values.Select((v) => v.Value).FirstOrDefault();
            }
        }

        /// <summary>
        /// Creates a list of all parameters joined with ', '. Useful for debugging
        /// </summary>
        public override string ToString()
        {
            // No surrounding parentheses, unlike sums and products, so it reads as an argument
            // list.
            return string.Join(", ", m_Values.Select((v) => v.ToString()).ToArray());
        }
    }
}
