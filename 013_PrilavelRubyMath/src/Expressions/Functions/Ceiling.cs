/*
 * Rounding-up node. GetResult applies Math.Ceiling to the child, and New collapses a constant
 * child into its rounded Constant.
 */
using System;

namespace Prilavel.RubyMath.Expressions.Functions
{
	public class Ceiling : UnaryExpression<double, double>, IFunction
	{
        private Ceiling(IExpression<double> child) : base(child, New) { }

		public override double GetResult(IContext context)
		{
			return Math.Ceiling(Child.GetResult(context));
		}

		public override string ToString()
		{
			return string.Format("ceil({0})", Child);
		}

        public static IExpression<double> New(IExpression<double> child)
        {
            // Example: constant -1.5 folds to -1, since Math.Ceiling rounds toward positive
            // infinity.
            if(child is Constant<double>)
                return Constant<double>.New(Math.Ceiling(child.GetResult(null)));

            return new Ceiling(child);
        }
	}
}
