/*
 * Turns any expression's value into text; New passes string expressions through unchanged.
 */
namespace Prilavel.RubyMath.Expressions.Converters
{
	using System;
	using System.Globalization;

	public class ToLiteralString : UnaryExpression<string>
	{
		public ToLiteralString(IExpression child)
			: base(child, New)
		{
		}

		public override string GetResult(IContext context)
		{
			var original = Child.GetResultAsObject(context);
			if (original is double)
			{
				// Doubles keep at most six decimals with no trailing zeros: 2.0 gives "2", 0.5
				// gives "0.5" and 3.14159265 gives "3.141593".
				return ((double) original).ToString("0.######", CultureInfo.InvariantCulture);
			}

			if (original != null)
			{
				// Other values use invariant formatting, so a bool prints as True.
				return Convert.ToString(original, CultureInfo.InvariantCulture);
			}

			return "";
		}

		public static IExpression<string> New(IExpression expression)
		{
			if (expression.ResultType == typeof (string)) return (IExpression<string>) expression;
			return new ToLiteralString(expression);
		}

		public override string ToString()
		{
			return Child.ToString();
		}

		public override bool Equals(object obj)
		{
			var toLiteralString = obj as ToLiteralString;
			return toLiteralString != null && toLiteralString.Child.Equals(Child);
		}
	}
}
