/*
 * Smaller-of-two node. GetResult evaluates both sides and returns Math.Min. New folds only a pair
 * of constants.
 */
using System;

namespace Prilavel.RubyMath.Expressions.Functions
{
	public class Min : BinaryExpression<double, double>, IFunction
	{
		private Min(IExpression<double> left, IExpression<double> right) : base(left, right, New) { }

		public override double GetResult(IContext context)
		{
			return Math.Min(Left.GetResult(context), Right.GetResult(context));
		}

		public static IExpression<double> New(IExpression<double> left, IExpression<double> right)
		{
			// Example: min(2, 5) folds to 2. A NaN on either side makes Math.Min, and so the
			// folded constant, NaN.
			if(left is Constant<double> && right is Constant<double>)
				return Constant<double>.New(Math.Min(left.GetResult(null), right.GetResult(null)));

			return new Min(left, right);
		}

		public override string ToString()
		{
			return string.Format("min({0}, {1})", Left, Right);
		}
	}
}
