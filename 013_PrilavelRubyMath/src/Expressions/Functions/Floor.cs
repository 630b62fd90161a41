/*
 * Rounding-down node. GetResult applies Math.Floor to the child's value, and New folds a constant
 * child into a Constant.
 */
using System;

namespace Prilavel.RubyMath.Expressions.Functions
{
	public class Floor : UnaryExpression<double, double>, IFunction
	{
        private Floor(IExpression<double> child) : base(child, New) { }

		public override double GetResult(IContext context)
		{
			return Math.Floor(Child.GetResult(context));
		}

		public override string ToString()
		{
			return string.Format("floor({0})", Child);
		}

        public static IExpression<double> New(IExpression<double> child)
        {
            // Example: -1.5 folds to -2, because Math.Floor rounds toward negative infinity.
            if(child is Constant<double>)
                return Constant<double>.New(Math.Floor(child.GetResult(null)));

            return new Floor(child);
        }
	}
}
