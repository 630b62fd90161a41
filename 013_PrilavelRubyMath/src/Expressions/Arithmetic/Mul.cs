/*
 * Builds and evaluates products of double expressions. MulCreator.Create, reached through New,
 * runs its rules in order. Repeated factors become powers, 1, -1 and 0 collapse, the degree and
 * radian constants become Rtd or Dtr, and floor(a/c)*c becomes MultipleOf. Constants fold and
 * multiples merge through Visit. A whole-number constant factor finally turns the product into a
 * Cumulative, so only non-whole or non-constant pairs make a Mul node.
 */
namespace Prilavel.RubyMath.Expressions.Arithmetic
{
	using Functions;

	public class Mul : BinaryExpression<double, double>
	{
		private Mul(IExpression<double> left, IExpression<double> right) : base(left, right, New)
		{
		}

		public override double GetResult(IContext context)
		{
			return Left.GetResult(context)*Right.GetResult(context);
		}

		private static string GetChildAsString(IExpression expression)
		{
			return expression is Add || expression is Sub || expression is Ternary<double>
				? string.Format("({0})", expression)
				: expression.ToString();
		}

		public override string ToString()
		{
			return string.Format("{0}*{1}", GetChildAsString(Left), Right is Rem ? string.Format("({0})", Right) : GetChildAsString(Right));
		}

		public static IExpression<double> New(IExpression<double> left, IExpression<double> right)
		{
			return MulCreator.Create(left, right);
		}

		public static class MulCreator
		{
			public static IExpression<double> Create(IExpression<double> left, IExpression<double> right)
			{
				var leftMul = left as Mul;
				if (leftMul != null)
				{
					var leftleftMul = leftMul.Left as Mul;
					if (leftleftMul != null && leftleftMul.Left.Equals(leftMul.Right) && leftleftMul.Right.Equals(right))
					{
						return Pow.New(leftleftMul, Constants.Two);
					}
				}

				if (Equals(left, right)) return Pow.New(left, Constants.Two);
				if (Equals(left, Constants.One)) return right;
				if (Equals(right, Constants.One)) return left;
				if (Equals(left, Constants.MinusOne)) return Negative.New(right);
				if (Equals(right, Constants.MinusOne)) return Negative.New(left);
				if (Equals(right, Constants.RtdFactor)) return Rtd.New(left);
				if (Equals(right, Constants.DtrFactor)) return Dtr.New(left);

				var floor = left as Functions.Floor;
				// floor(a/c)*c, with the same constant c on both sides, is kept as a MultipleOf
				// node.
				if (floor != null && right is Constant<double>)
				{
					var div = floor.Child as Div;
					if (div != null && div.Right.Equals(right))
					{
						return MultipleOf.New(div.Left, div.Right);
					}
				}

				if (Equals(left, Constants.Zero) || Equals(right, Constants.Zero)) return Constants.Zero;

				var leftDiv = left as Div;
				if (leftDiv != null)
				{
					if (Constant.IsPi(leftDiv.Right) && Constant.ValueEquals(right, 180d)) return Functions.Rtd.New(leftDiv.Left);
					if (Constant.IsPi(right) && Constant.ValueEquals(leftDiv.Right, 180d)) return Functions.Dtr.New(leftDiv.Left);
				}

				// Both orders are tried because Visit only merges into its first argument:
				// Visit(2, x*3) leaves 2 unchanged, but Visit(x*3, 2) gives x*6.
				var result = Visit(left, right);
				if (!Equals(result, left)) return result;

				var visitRightResult = Visit(right, left);
				if (!Equals(visitRightResult, right)) return visitRightResult;

				// 3*x becomes x*3 as a Cumulative, while 2.5*x fails IsInteger and stays a Mul
				// node.
				if (Constant.IsInteger(left)) return Cumulative.New(right, (int) left.GetResult(null));
				if (Constant.IsInteger(right)) return Cumulative.New(left, (int) right.GetResult(null));

				return new Mul(left, right);
			}

			private static IExpression<double> Visit(IExpression<double> expression, IExpression<double> right)
			{
				if (right is Constant<double> && expression is Constant<double>)
				{
					var left = expression.GetResult(null);
					var rightResult = right.GetResult(null);
					return Constant<double>.New(rightResult*left);
				}

				var cumulative = expression as Cumulative;
				if (cumulative != null)
				{
					return VisitCumulative(cumulative, right);
				}

				return expression;
			}

			private static IExpression<double> VisitCumulative(Cumulative expression, IExpression<double> right)
			{
				// (x*3)*x gives (x^2)*3.
				if (expression.Value.Equals(right))
				{
					return Cumulative.New(Pow.New(expression.Value, Constants.Two), expression.Factor);
				}

				if (right is Constant<double>)
				{
					// A multiple times a constant keeps the Cumulative form only when the new
					// factor is whole: (x*4)*0.5 gives x*2, while (x*3)*0.5 is left for Create's
					// later rules.
					var factor = expression.Factor * right.GetResult(null);
					if (Constant.IsInteger(factor)) return Cumulative.New(expression.Value, (int) factor);
				}

				return expression;
			}
		}
	}
}
