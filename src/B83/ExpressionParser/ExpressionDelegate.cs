namespace B83.ExpressionParser
{
    /// <summary>
    /// Delegate that gets created by the parser and can be called to get the result value
    /// </summary>
    /// <param name="aParams">list of parameter values needed by the expression. Those values are then passed to the 
    /// linked ValueReferences inside the expression. If you're using no ValueReferences, you can simply pass in an empty
    /// array.</param>
    /// <returns>result value of the expression</returns>
    public delegate double ExpressionDelegate(params double[] aParams);
    /// <summary>
    /// Like ExpressionDelegate, but returns one result per output of the expression instead of a
    /// single value.
    /// </summary>
    public delegate double[] MultiResultDelegate(params double[] aParams);
}
