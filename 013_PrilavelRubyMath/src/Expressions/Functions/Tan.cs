/*
 * Plain tangent node. GetResult computes Math.Tan of the child, and New replaces a constant child
 * by the folded Constant.
 */
using System;

namespace Prilavel.RubyMath.Expressions.Functions
{
	public class Tan : UnaryExpression<double, double>, IFunction
	{
		private Tan(IExpression<double> child) : base(child, New) { }

		public override double GetResult(IContext context)
		{
            return Math.Tan(Child.GetResult(context));
        }

		public override string ToString()
		{
			return string.Format("tan({0})", Child);
		}

        public static IExpression<double> New(IExpression<double> child)
        {
            // Every constant folds; for example, constant 0 gives Constant 0.
            if(child is Constant<double>)
                return Constant<double>.New(Math.Tan(child.GetResult(null)));

            return new Tan(child);
        }
	}
}
