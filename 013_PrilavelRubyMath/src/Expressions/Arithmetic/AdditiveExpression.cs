using System;

namespace Prilavel.RubyMath.Expressions.Arithmetic
{
	/// <summary>
	/// Common base of sums and differences.
	/// </summary>
	public abstract class AdditiveExpression : BinaryExpression<double, double>
	{
		protected AdditiveExpression(IExpression<double> left, IExpression<double> right, Func<IExpression<double>, IExpression<double>, IExpression<double>> factoryMethod)
			: base(left, right, factoryMethod)
		{
		}
	}
}
