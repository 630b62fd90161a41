/*
 * Arcsine node. GetResult evaluates Math.Asin of the child. New, the only entry point, replaces a
 * constant child by its folded result.
 */
using System;

namespace Prilavel.RubyMath.Expressions.Functions
{
	public class Asin : UnaryExpression<double, double>, IFunction
	{
        private Asin(IExpression<double> child) : base(child, New) { }

		public override double GetResult(IContext context)
		{
            return Math.Asin(Child.GetResult(context));
        }

		public override string ToString()
		{
			return string.Format("asin({0})", Child);
		}

        public static IExpression<double> New(IExpression<double> child)
        {
            // Example: constant 1 folds to about 1.5708 (π/2), and constant 2 folds to NaN.
            if(child is Constant<double>)
                return Constant<double>.New(Math.Asin(child.GetResult(null)));

            return new Asin(child);
        }
	}
}
