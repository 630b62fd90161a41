/*
 * Converts an expression to bool. New returns bool-typed expressions as they are, and also unwraps
 * one that only sits inside a ToLiteralString; any other expression gets a ToBool node.
 */
namespace Prilavel.RubyMath.Expressions.Converters
{
	using System;
	using System.Globalization;

	public class ToBool : UnaryExpression<bool>
	{
		private ToBool(IExpression child)
			: base(child, New)
		{
		}

		public override bool GetResult(IContext context)
		{
			var result = Child.GetResultAsObject(context);
			var asString = result as string;
			if (asString != null)
			{
				if (asString.Equals("true", StringComparison.InvariantCultureIgnoreCase) ||
					 asString.Equals("false", StringComparison.InvariantCultureIgnoreCase))
				{
					return Convert.ToBoolean(result, CultureInfo.InvariantCulture);
				}
			}

			return false;
		}

		public static IExpression<bool> New(IExpression source)
		{
			var toLiteral = source as ToLiteralString;
			if (toLiteral != null && toLiteral.Child.ResultType == typeof(bool)) return (IExpression<bool>) toLiteral.Child;
			if (source.ResultType == typeof (bool)) return (IExpression<bool>) source;
			return new ToBool(source);
		}

		public override string ToString()
		{
			return Child.ToString();
		}
	}
}
