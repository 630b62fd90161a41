/*
 * Builds and evaluates quotients of double expressions. DivCreator.Create, reached through New,
 * reduces a quotient before any node exists. 180/pi and pi/180 become the shared conversion
 * constants, and whole-number divisions of Cumulative multiples shrink the factor. Degree and
 * radian scalings become Rtd or Dtr calls, division by 1 or -1 disappears, and two constants fold
 * to one value. Anything else becomes a plain Div node.
 */
namespace Prilavel.RubyMath.Expressions.Arithmetic
{
	using Functions;

	/// <summary>
	/// Division node. Sums, differences and ternaries, and on the right products, quotients and
	/// remainders, are printed in parentheses so their grouping survives printing.
	/// </summary>
	public class Div : BinaryExpression<double, double>
	{
		private Div(IExpression<double> left, IExpression<double> right)
			: base(left, right, New)
		{
		}

		public override double GetResult(IContext context)
		{
			return Left.GetResult(context)
				/ Right.GetResult(context);
		}

		private static string GetChildAsString(IExpression expression)
		{
			return expression is Add || expression is Sub || expression is Ternary<double>
				? string.Format("({0})", expression)
				: expression.ToString();
		}

		public override string ToString()
		{
			return string.Format("{0}/{1}", GetChildAsString(Left),
				Right is Mul || Right is Cumulative || Right is Div || Right is Rem || Right is MultipleOf ? string.Format("({0})", Right) : GetChildAsString(Right));
		}

		public static IExpression<double> New(IExpression<double> left, IExpression<double> right)
		{
			return DivCreator.Create(left, right);
		}

		public static class DivCreator
		{
			public static IExpression<double> Create(IExpression<double> left, IExpression<double> right)
			{
				if (Constant.ValueEquals(left, 180d) && Constant.IsPi(right)) return Constants.RtdFactor;
				if (Constant.ValueEquals(right, 180d) && Constant.IsPi(left)) return Constants.DtrFactor;

				var cumulativeLeft = left as Cumulative;
				if (cumulativeLeft != null)
				{
					// The factor is divided as a double, so (x*6)/3 gives 2.0 and becomes x*2,
					// while (x*6)/4 gives 1.5 and falls through to the later rules.
					if (Constant.IsInteger(right) && Constant.IsInteger(cumulativeLeft.Factor/right.GetResult(null)))
					{
						return Cumulative.New(cumulativeLeft.Value, cumulativeLeft.Factor/(int) right.GetResult(null));
					}

					if (cumulativeLeft.Factor == 180 && Constant.IsPi(right))
					{
						return Functions.Rtd.New(cumulativeLeft.Value);
					}
				}

				if (Equals(right, Constants.One)) return left;
				if (Equals(right, Constants.MinusOne)) return Negative.New(left);
				// Dividing by DtrFactor is the inverse scaling, so it becomes Rtd of the left
				// side.
				if (Equals(right, Constants.DtrFactor)) return Functions.Rtd.New(left);

				var leftMul = left as Mul;
				if (leftMul != null)
				{
					if (Constant.ValueEquals(leftMul.Right, 180d) && Constant.IsPi(right))
					{
						return Functions.Rtd.New(leftMul.Left);
					}

					if (Constant.ValueEquals(right, 180d) && Constant.IsPi(leftMul.Right))
					{
						return Functions.Dtr.New(leftMul.Left);
					}
				}
				
				// Folding uses double division, so a constant divided by a constant zero becomes
				// infinity or NaN rather than raising an error.
				if (!(left is Constant<double>) || !(right is Constant<double>))
				{
					return new Div(left, right);
				}

				return Constant<double>.New(left.GetResult(null)/right.GetResult(null));
			}
		}
	}
}
