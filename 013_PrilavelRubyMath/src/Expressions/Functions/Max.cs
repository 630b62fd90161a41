/*
 * Larger-of-two node. GetResult evaluates both sides and returns Math.Max of them. New folds only
 * when both operands are constants.
 */
using System;

namespace Prilavel.RubyMath.Expressions.Functions
{
	public class Max : BinaryExpression<double, double>, IFunction
	{
		private Max(IExpression<double> left, IExpression<double> right) : base(left, right, New) { }

		public override double GetResult(IContext context)
		{
			return Math.Max(Left.GetResult(context), Right.GetResult(context));
		}

		public static IExpression<double> New(IExpression<double> left, IExpression<double> right)
		{
			// Example: max(2, 5) folds to 5. If either constant is NaN, Math.Max returns NaN, so
			// the folded value is NaN.
			if(left is Constant<double> && right is Constant<double>)
				return Constant<double>.New(Math.Max(left.GetResult(null), right.GetResult(null)));

			return new Max(left, right);
		}

		public override string ToString()
		{
			return string.Format("max({0}, {1})", Left, Right);
		}
	}
}
