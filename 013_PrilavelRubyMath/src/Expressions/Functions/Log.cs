/*
 * Natural logarithm node. GetResult calls Math.Log on the child, and New turns a constant child
 * into a folded Constant.
 */
using System;

namespace Prilavel.RubyMath.Expressions.Functions
{
	public class Log : UnaryExpression<double, double>, IFunction
	{
		private Log(IExpression<double> child) : base(child, New) { }

		public override double GetResult(IContext context)
		{
			return Math.Log(Child.GetResult(context));
		}

		public override string ToString()
		{
			return string.Format("log({0})", Child);
		}

        public static IExpression<double> New(IExpression<double> child)
        {
            // Any constant folds: 0 becomes negative infinity, and negative inputs become NaN.
            if(child is Constant<double>)
                return Constant<double>.New(Math.Log(child.GetResult(null)));

            return new Log(child);
        }
	}
}
