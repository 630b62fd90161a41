/*
 * Extension helpers for expression trees: Visit turns a plain function into a modifier, Cast
 * forwards to Expression.Cast, and ToStringAsElement decides whether a nested expression needs
 * parentheses.
 */
using System;
using Prilavel.RubyMath.Expressions.Converters;
using Prilavel.RubyMath.Expressions.Functions;

namespace Prilavel.RubyMath.Expressions {
	public static class ExpressionExtensions {
		public static IExpression Visit(this IExpression target, Func<IExpression, IExpression> func)
		{
			return target.Visit(new FuncModifier(func));
		}

		public static IExpression<T> Cast<T>(this IExpression target)
		{
			return Expression.Cast<T>(target);
		}

		public static string ToStringAsElement(this IExpression expression)
        {
			if(expression is IFunction
                || expression is SimplifyingHelperResolver.Helper
			    || expression is ToLiteralString
			    || expression is Constant
			    || expression is ToDouble<object> && ((ToDouble<object>) expression).Child is ObjectEnvelope)
                return expression.ToString();
            return string.Format("({0})", expression);
        }
    }
}
