/*
 * Converts degrees to radians by multiplying by pi and dividing by 180; a constant argument folds
 * at build time, so 180 becomes pi and 90 becomes about 1.5708.
 */
namespace Prilavel.RubyMath.Expressions.Functions
{
	using System;
	using Arithmetic;

	public class Dtr : UnaryExpression<double, double>, IFunction
	{
		private Dtr(IExpression<double> child)
			: base(child, New)
		{
		}

		public override double GetResult(IContext context)
		{
			var inRads = Child.GetResult(context)*Math.PI/180.0;
			return inRads;
		}

		public static IExpression<double> New(IExpression<double> arg)
		{
			if (!(arg is Constant<double>)) return new Dtr(arg);
			return Expression.Cast<double>(Constant.New(arg.GetResult(null)*Math.PI/180));
		}

		public override string ToString()
		{
			return string.Format("dtr({0})", Child);
		}
	}
}
