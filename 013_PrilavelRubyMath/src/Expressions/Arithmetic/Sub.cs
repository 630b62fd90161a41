/*
 * Builds and evaluates differences of double expressions. SubCreator.Create, reached through New,
 * first reshapes nested right sides into left-leaning sums and differences. It then turns
 * subtracted negatives into Add, handles zeros, and asks Visit to cancel or merge the subtracted
 * term into the left side. Unlike Add, only the left side is searched, since the operands cannot
 * be swapped, and a Sub node is made when nothing applies.
 */
namespace Prilavel.RubyMath.Expressions.Arithmetic
{
	public class Sub : AdditiveExpression
	{
		private Sub(IExpression<double> left, IExpression<double> right)
			: base(left, right, New)
		{
		}

		public override double GetResult(IContext context)
		{
			return Left.GetResult(context)
				 - Right.GetResult(context);
		}

		public override string ToString()
		{
			return string.Format("{0}-{1}", Left, Right is AdditiveExpression ? "(" + Right + ")" : Right.ToString());
		}

		public static IExpression<double> New(IExpression<double> left, IExpression<double> right)
		{
			return SubCreator.Create(left, right);
		}

		public static class SubCreator
		{
			public static IExpression<double> Create(IExpression<double> left, IExpression<double> right)
			{
				var subRight = right as Sub;
				if (subRight != null)
				{
					// a-(b-c) is rewritten as (a-b)+c, and a-(b+c) below as (a-b)-c, so the
					// subtracted terms meet the left side one at a time.
					var expression = Add.New(Sub.New(left, subRight.Left), subRight.Right);
					return expression;
				}

				var addRight = right as Add;
				if (addRight != null)
				{
					return Sub.New(Sub.New(left, addRight.Left), addRight.Right);
				}

				// a-(-3) becomes a+3 and a-(-x) becomes a+x.
				if (Constant.IsNegativeNumber(right) || right is Negative) return Add.New(left, Negative.New(right));
				if (Equals(left, Constants.Zero)) return Negative.New(right);
				if (Equals(right, Constants.Zero)) return left;

				var result = Visit(left, right);
				if (!Equals(result, left)) return result;

				return new Sub(left, right);
			}

			private static IExpression<double> Visit(IExpression<double> expression, IExpression<double> right)
			{
				if (right is Constant<double> && expression is Constant<double>)
				{
					var left = expression.GetResult(null);
					var rightResult = right.GetResult(null);
					return Constant<double>.New(left - rightResult);
				}

				{
					var leftDiv = expression as Div;
					var rightDiv = right as Div;
					if (rightDiv != null && leftDiv != null)
					{
						// With L the value Lcm.For gives for the denominators, a/2-b/3 becomes
						// (a*(L/2)-b*(L/3))/L.
						if (Constant.IsInteger(leftDiv.Right) && Constant.IsInteger(rightDiv.Right))
						{
							var rightNumerator = (int)leftDiv.Right.GetResult(null);
							var leftNumerator = (int)rightDiv.Right.GetResult(null);
							var lcm = Helpers.Lcm.For(rightNumerator, leftNumerator);
							var addition = Sub.New(
								Cumulative.New(leftDiv.Left, (int)lcm / rightNumerator),
								Cumulative.New(rightDiv.Left, (int)lcm / leftNumerator));
							return Div.New(addition, Constants.GetFromIntegersCache((int)lcm));
						}
					}
				}

				// x-x gives 0, and through VisitAdd (x+y)-x gives 0+y, which Add.New reduces to y.
				if (right.Equals(expression)) return Constants.Zero;

				var add = expression as Add;
				if (add != null) return VisitAdd(add, right);

				var sub = expression as Sub;
				if (sub != null) return VisitSub(sub, right);

				var cumulative = expression as Cumulative;
				if (cumulative != null) return VisitCumulative(cumulative, right);

				return expression;
			}

			private static IExpression<double> VisitAdd(Add add, IExpression<double> right)
			{
				var left = Visit(add.Left, right);
				if (!left.Equals(add.Left)) return Add.New(left, add.Right);

				var right2 = Visit(add.Right, right);
				if (!right2.Equals(add.Right)) return Add.New(add.Left, right2);

				return add;
			}

			private static IExpression<double> VisitCumulative(Cumulative cumulative, IExpression<double> right)
			{
				// x*3-x gives x*2, and x*2-x gives x itself because Cumulative.New drops a factor
				// of 1.
				if (cumulative.Value.Equals(right)) return Cumulative.New(cumulative.Value, cumulative.Factor - 1);
				return cumulative;
			}

			private static IExpression<double> VisitSub(Sub sub, IExpression<double> right)
			{
				var left = Visit(sub.Left, right);
				if (!left.Equals(sub.Left)) return Sub.New(left, sub.Right);

				// Since (a-b)-c equals a-(b+c), the subtracted term is merged into b with Add's
				// rules: (a-x)-x gives a-x*2.
				var right2 = Add.AddCreator.Visit(sub.Right, right);
				if (!right2.Equals(sub.Right)) return Sub.New(sub.Left, right2);

				return sub;
			}
		}
	}
}
