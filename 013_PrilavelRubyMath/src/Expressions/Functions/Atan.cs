/*
 * Arctangent node. GetResult returns Math.Atan of the child. New folds any constant child, and
 * leaves other children in an Atan node.
 */
using System;

namespace Prilavel.RubyMath.Expressions.Functions
{
	public class Atan : UnaryExpression<double, double>, IFunction
	{
        private Atan(IExpression<double> child) : base(child, New) { }

		public override double GetResult(IContext context)
		{
            return Math.Atan(Child.GetResult(context));
        }

		public override string ToString()
		{
			return string.Format("atan({0})", Child);
		}

        public static IExpression<double> New(IExpression<double> child)
        {
            // Any constant folds, because atan accepts every double; for example, constant 1 gives
            // about 0.7854.
            if(child is Constant<double>)
                return Constant<double>.New(Math.Atan(child.GetResult(null)));

            return new Atan(child);
        }
	}
}
