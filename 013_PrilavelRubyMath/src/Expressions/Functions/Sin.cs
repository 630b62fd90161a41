/*
 * Plain sine node. GetResult applies Math.Sin to the child. New folds a constant child and does
 * none of SimplifiedSin's rewrites.
 */
using System;
namespace Prilavel.RubyMath.Expressions.Functions {
	public class Sin : UnaryExpression<double, double>, IFunction {
        private Sin(IExpression<double> child) : base(child, New) { }

		public override double GetResult(IContext context)
		{
            return Math.Sin(Child.GetResult(context));
        }

		public override string ToString()
		{
			return string.Format("sin({0})", Child);
		}

        public static IExpression<double> New(IExpression<double> child)
        {
            // Example: constant 0 folds to Constant 0.
            if(child is Constant<double>)
                return Constant<double>.New(Math.Sin(child.GetResult(null)));

            return new Sin(child);
        }
	}
}
