/*
 * Raises one double expression to the power of another with Math.Pow, folding to a constant only
 * when both sides are constants, so 2^3 becomes 8 while x^2 stays a node.
 */
namespace Prilavel.RubyMath.Expressions.Arithmetic
{
	using System;

	/// <summary>
	/// Being an IFunction lets Negative print it as -x^2 without parentheses.
	/// </summary>
	public class Pow : BinaryExpression<double, double>, IFunction
	{
		private Pow(IExpression<double> left, IExpression<double> right)
			: base(left, right, New)
		{
		}

		public override double GetResult(IContext context)
		{
			return Math.Pow(Left.GetResult(context), Right.GetResult(context));
		}

		public static IExpression<double> New(IExpression<double> left, IExpression<double> right)
		{
			if (!(left is Constant<double>) || !(right is Constant<double>))
			{
				return new Pow(left, right);
			}

			return Constant<double>.New(Math.Pow(left.GetResult(null), right.GetResult(null)));
		}

		public override string ToString()
		{
			return string.Format("{0}^{1}", Left.ToStringAsElement(), Right.ToStringAsElement());
		}
	}
}
