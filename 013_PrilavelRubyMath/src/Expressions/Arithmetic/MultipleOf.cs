using System;
using Prilavel.RubyMath.Expressions.Functions;

namespace Prilavel.RubyMath.Expressions.Arithmetic
{
	/// <summary>
	/// The largest multiple of Right that is not above Left: floor(Left/Right)*Right, and printed
	/// so.
	/// </summary>
	public class MultipleOf : BinaryExpression<double, double>
	{
		private MultipleOf(IExpression<double> value, IExpression<double> factor)
			: base(value, factor, New)
		{
		}

		public override double GetResult(IContext context)
		{
			var factor = Right.GetResult(context);
			return Math.Floor(Left.GetResult(context)/factor)*factor;
		}

		public override string ToString()
		{
			return string.Format("{0}*{1}", Floor.New(Div.New(Left, Right)), Right.ToStringAsElement());
		}

		public static IExpression<double> New(IExpression<double> value, IExpression<double> factor)
		{
			if (value is Constant<double> && factor is Constant<double>)
				return Constant<double>.New(Math.Floor(value.GetResult(null)/factor.GetResult(null))*factor.GetResult(null));
			return new MultipleOf(value, factor);
		}
	}
}
