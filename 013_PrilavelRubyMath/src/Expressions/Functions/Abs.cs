/*
 * Absolute-value node over a double child. GetResult applies Math.Abs to the child's value. New is
 * the only way to build one, and it folds a constant child at once.
 */
using System;

namespace Prilavel.RubyMath.Expressions.Functions
{
	public class Abs : UnaryExpression<double, double>, IFunction
	{
        private Abs(IExpression<double> child) : base(child, New) { }

		public override double GetResult(IContext context)
		{
			return Math.Abs(Child.GetResult(context));
		}

		public override string ToString()
		{
			return string.Format("abs({0})", Child);
		}

        public static IExpression<double> New(IExpression<double> child)
        {
            // Constant folding: New(Constant -3) yields Constant 3 instead of an Abs node.
            if(child is Constant<double>)
                return Constant<double>.New(Math.Abs(child.GetResult(null)));

            return new Abs(child);
        }
	}
}
