/*
 * Computes the square root of the sum of the squares of its two arguments, so (3, 4) gives 5; New
 * never folds constants and always builds a node.
 */
namespace Prilavel.RubyMath.Expressions.Functions
{
	using System;

	public class Hypotenuse : BinaryExpression<double, double>, IFunction
	{
		private Hypotenuse(IExpression<double> opposite, IExpression<double> adjacent)
			: base(opposite, adjacent, New)
		{
		}

		public override double GetResult(IContext context)
		{
			return Math.Sqrt(Math.Pow(Left.GetResult(context), 2) + Math.Pow(Right.GetResult(context), 2));
		}

		public override string ToString()
		{
			return string.Format("hypotenuse({0}, {1})", Left, Right);
		}

		public static IExpression<double> New(IExpression<double> opposite, IExpression<double> adjacent)
		{
			return new Hypotenuse(opposite, adjacent);
		}
	}
}
