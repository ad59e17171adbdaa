// Completes B83's ExpressionParser library (beside Operations.cs and IValue.cs) from its callers in src.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace B83.ExpressionParser
{
    /// <summary>
    /// Thrown for null input, leftover characters, a missing ')' or text where a number should be.
    /// </summary>
    public class ParseException : Exception
    {
        public ParseException(string aMessage) : base(aMessage)
        {
        }
    }

    /// <summary>
    /// Parses arithmetic with numbers, + - * /, unary minus and brackets into a tree of operations:
    /// a - b becomes a sum with a negated term and a / b a product with a reciprocal factor.
    /// Anything else throws ParseException.
    /// </summary>
    public class ExpressionParser
    {
        /// <summary>
        /// m_Text and m_Pos are the cursor that all the parse methods share; EvaluateExpression
        /// resets both at the start of every call.
        /// </summary>
        private string m_Text;
        private int m_Pos;

        /// <summary>
        /// Example "2 - 3 * 4": ParseSum reads 2, accepts '-', then ParseProduct builds Product(3,
        /// 4), so the result is Sum(2, Negate(Product(3, 4))) with Value -10.
        /// </summary>
        public Expression EvaluateExpression(string aExpression)
        {
            if (aExpression == null)
            {
                throw new ParseException("Expression is null");
            }
            m_Text = aExpression;
            m_Pos = 0;
            IValue tree = ParseSum();
            // Trailing spaces are skipped before the end check, so "1 + 2 " parses, but "1 2"
            // throws at position 2.
            SkipSpaces();
            if (m_Pos < m_Text.Length)
            {
                throw new ParseException("Unexpected '" + m_Text[m_Pos] + "' at " + m_Pos);
            }
            return new Expression { ExpressionTree = tree };
        }

        private IValue ParseSum()
        {
            List<IValue> terms = new List<IValue> { ParseProduct() };
            char op;
            // Accept returns '\0' when the next character is not one of those listed, which ends
            // the loop.
            while ((op = Accept("+-")) != '\0')
            {
                IValue term = ParseProduct();
                terms.Add(op == '-' ? new OperationNegate(term) : term);
            }
            // A lone term is returned bare rather than wrapped in a one-element sum.
            return terms.Count == 1 ? terms[0] : new OperationSum(terms.ToArray());
        }

        private IValue ParseProduct()
        {
            List<IValue> factors = new List<IValue> { ParseUnary() };
            char op;
            while ((op = Accept("*/")) != '\0')
            {
                IValue factor = ParseUnary();
                factors.Add(op == '/' ? new OperationReciprocal(factor) : factor);
            }
            return factors.Count == 1 ? factors[0] : new OperationProduct(factors.ToArray());
        }

        private IValue ParseUnary()
        {
            // Unary minus recurses, so "--3" becomes Negate(Negate(3)) with Value 3.
            if (Accept("-") != '\0')
            {
                return new OperationNegate(ParseUnary());
            }
            if (Accept("+") != '\0')
            {
                return ParseUnary();
            }
            if (Accept("(") != '\0')
            {
                IValue inner = ParseSum();
                if (Accept(")") == '\0')
                {
                    throw new ParseException("Missing ')' at " + m_Pos);
                }
                return inner;
            }
            int start = m_Pos;
            // Only digits and dots are scanned, so exponents are not read; "1.2.3" is consumed
            // whole and then fails TryParse.
            while (m_Pos < m_Text.Length && (char.IsDigit(m_Text[m_Pos]) || m_Text[m_Pos] == '.'))
            {
                m_Pos++;
            }
            double number;
            // An empty slice, as with "" or "+)", fails TryParse and reports "Number expected" at
            // the start position.
            if (!double.TryParse(m_Text.Substring(start, m_Pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                throw new ParseException("Number expected at " + start);
            }
            return new Number(number);
        }

        /// <summary>
        /// Returns the consumed character and advances past it, or returns '\0' and leaves m_Pos
        /// where it was after skipping spaces.
        /// </summary>
        private char Accept(string aChars)
        {
            SkipSpaces();
            if (m_Pos < m_Text.Length && aChars.IndexOf(m_Text[m_Pos]) >= 0)
            {
                return m_Text[m_Pos++];
            }
            return '\0';
        }

        private void SkipSpaces()
        {
            while (m_Pos < m_Text.Length && char.IsWhiteSpace(m_Text[m_Pos]))
            {
                m_Pos++;
            }
        }
    }
}
