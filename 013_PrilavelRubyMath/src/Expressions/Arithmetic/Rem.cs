/*
 * Takes the remainder of two double expressions with the C# % operator, folding two constants and
 * otherwise building a Rem node.
 */
namespace Prilavel.RubyMath.Expressions.Arithmetic
{
	public class Rem : BinaryExpression<double, double>
	{
		private Rem(IExpression<double> left, IExpression<double> right)
			: base(left, right, New)
		{
		}

		public override double GetResult(IContext context)
		{
			// Double % keeps the sign of the dividend and yields NaN for a zero divisor: 7%3 is 1
			// and -7%3 is -1.
			return Left.GetResult(context)%Right.GetResult(context);
		}

		private static string GetChildAsString(IExpression expression)
		{
			// Sums, differences and ternaries get parentheses, so (a+b)%c keeps its grouping.
			return expression is Add || expression is Sub || expression is Ternary<double>
				? string.Format("({0})", expression)
				: expression.ToString();
		}

		public override string ToString()
		{
			// Any binary or Cumulative right side is wrapped, so a%(b*c) does not print as a%b*c.
			return Right is BinaryExpression<double, double> || Right is Cumulative
				? string.Format("{0}%({1})", GetChildAsString(Left), Right)
				: string.Format("{0}%{1}", GetChildAsString(Left), GetChildAsString(Right));
		}

		public static IExpression<double> New(IExpression<double> left, IExpression<double> right)
		{
			if (!(left is Constant<double>) || !(right is Constant<double>))
			{
				return new Rem(left, right);
			}

			return Constant<double>.New(left.GetResult(null)%right.GetResult(null));
		}
	}
}
