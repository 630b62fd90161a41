namespace Prilavel.RubyMath.Expressions.Functions
{
	using System;

	public class Rtd : UnaryExpression<double, double>, IFunction
	{
		private Rtd(IExpression<double> child)
			: base(child, New)
		{
		}

		public override double GetResult(IContext context)
		{
			// Radians to degrees: pi gives 180.
			return Child.GetResult(context)*180.0/Math.PI;
		}

		public static IExpression<double> New(IExpression<double> arg)
		{
			if (!(arg is Constant<double>)) return new Rtd(arg);
			return Constant<double>.New(arg.GetResult(null)*180.0/Math.PI);
		}

		public override string ToString()
		{
			return string.Format("rtd({0})", Child);
		}
	}
}
