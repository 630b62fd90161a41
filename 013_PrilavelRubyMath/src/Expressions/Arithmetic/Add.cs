/*
 * Builds and evaluates sums of double expressions, simplifying each pair as it is built. Add.New
 * sends every pair through AddCreator, which drops zeros, turns added negatives into Sub, and then
 * asks Visit to merge the right operand into the left, or the left into the right. Visit folds
 * constants, joins fractions whose denominators are whole numbers, and combines like terms into
 * Cumulative multiples, descending into nested sums. A plain Add node is made only when no rule
 * applies, and the private constructor sends every other path through New.
 */
namespace Prilavel.RubyMath.Expressions.Arithmetic
{
	using Helpers;

	public class Add : AdditiveExpression
	{
		private Add(IExpression<double> left, IExpression<double> right)
			: base(left, right, New)
		{
		}

		public override double GetResult(IContext context)
		{
			return Left.GetResult(context)
				+ Right.GetResult(context);
		}

		public override string ToString()
		{
			return string.Format("{0}+{1}", Left, Right);
		}

		public static IExpression<double> New(IExpression<double> left, IExpression<double> right)
		{
			return AddCreator.Create(left, right);
		}

		internal static class AddCreator
		{
			public static IExpression<double> Create(IExpression<double> left, IExpression<double> right)
			{
				if (Equals(left, Constants.Zero)) return right;
				if (Equals(right, Constants.Zero)) return left;

				// Negatives become subtraction with the sign removed, so -a+b gives b-a and a+(-3)
				// gives a-3.
				if (left is Negative) return Sub.New(right, ((Negative) left).Child);
				if (Constant.IsNegativeNumber(left)) return Sub.New(right, Negative.New(left));
				if (right is Negative || Constant.IsNegativeNumber(right)) return Sub.New(left, Negative.New(right));

				// Visit returns its first argument unchanged when no rule fires, so a different
				// result means a merge happened. Trying both orders lets x*2+x and x+x*2 both
				// become x*3.
				var result = Visit(left, right);
				if (!Equals(result, left)) return result;

				var visitRightResult = Visit(right, left);
				if (!Equals(visitRightResult, right)) return visitRightResult;

				return new Add(left, right);
			}

			public static IExpression<double> Visit(IExpression<double> expression, IExpression<double> right)
			{
				var leftDiv = expression as Div;
				var rightDiv = right as Div;
				if (rightDiv != null && leftDiv != null)
				{
					// With L the value Lcm.For gives for the two denominators, a/2+b/3 becomes
					// (a*(L/2)+b*(L/3))/L, where the scale factors use integer division.
					if (Constant.IsInteger(leftDiv.Right) && Constant.IsInteger(rightDiv.Right))
					{
						var rightNumerator = (int) leftDiv.Right.GetResult(null);
						var leftNumerator = (int) rightDiv.Right.GetResult(null);
						var lcm = Lcm.For(rightNumerator, leftNumerator);
						var addition = Add.New(
							Cumulative.New(leftDiv.Left, (int) lcm/rightNumerator),
							Cumulative.New(rightDiv.Left, (int) lcm/leftNumerator));
						return Div.New(addition, Constants.GetFromIntegersCache((int) lcm));
					}
				}

				if (right is Constant<double> && expression is Constant<double>)
				{
					var left = expression.GetResult(null);
					var rightResult = right.GetResult(null);
					return Constant<double>.New(rightResult + left);
				}
				
				if (right.Equals(expression)) return Cumulative.New(right, 2);

				var add = expression as Add;
				if (add != null) return VisitAdd(add, right);

				var cumulative = expression as Cumulative;
				if (cumulative != null) return VisitCumulative(cumulative, right);

				return expression;
			}

			private static IExpression<double> VisitCumulative(Cumulative cumulative, IExpression<double> right)
			{
				var rightCumulative = right as Cumulative;
				if (rightCumulative != null)
				{
					// Like terms add their factors, so x*2+x*3 gives x*5 and x*2+x gives x*3.
					if (rightCumulative.Value.Equals(cumulative.Value)) return Cumulative.New(cumulative.Value, cumulative.Factor + rightCumulative.Factor);
				}
				else
				{
					if (cumulative.Value.Equals(right)) return Cumulative.New(cumulative.Value, cumulative.Factor + 1);
				}

				return cumulative;
			}

			private static IExpression<double> VisitAdd(Add expression, IExpression<double> right)
			{
				// The right operand is merged into the first child it changes, and the sum is
				// rebuilt through New so the new pair is simplified again: (x+y)+x gives x*2+y.
				var left = Visit(expression.Left, right);
				if (!left.Equals(expression.Left)) return Add.New(left, expression.Right);

				var right2 = Visit(expression.Right, right);
				if (!right2.Equals(expression.Right)) return Add.New(expression.Left, right2);

				return expression;
			}
		}
	}
}
