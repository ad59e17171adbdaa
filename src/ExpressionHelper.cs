/*
 * Wraps one shared expression parser so that a failing parse is logged, both the input string and
 * the exception, and returns null instead of throwing.
 */
using System;
using B83.ExpressionParser;
using UnityEngine;

public static class ExpressionHelper
{
    public static ExpressionParser ExpressionParser { get; set; } = new ExpressionParser();

    public static Expression TryEvaluate(string expressionStr)
    {
        Expression expression = null;
        try
        {
            expression = ExpressionParser.EvaluateExpression(expressionStr);
        }
        catch (Exception e)
        {
            Debug.LogError(expressionStr);
            Debug.LogError(e);
        }

        return expression;
    }
}
