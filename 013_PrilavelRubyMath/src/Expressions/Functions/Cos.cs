/*
 * Plain cosine node. GetResult applies Math.Cos to the child. New folds a constant child and has
 * none of the rewrites SimplifiedCos performs.
 */
using System;

namespace Prilavel.RubyMath.Expressions.Functions
{
	public class Cos : UnaryExpression<double, double>, IFunction
	{
        private Cos(IExpression<double> child) : base(child, New) { }

		public override double GetResult(IContext context)
		{
            return Math.Cos(Child.GetResult(context));
        }

		public override string ToString()
		{
			return string.Format("cos({0})", Child);
		}

        public static IExpression<double> New(IExpression<double> child)
        {
            // Example: constant 0 folds to Constant 1.
            if(child is Constant<double>)
                return Constant<double>.New(Math.Cos(child.GetResult(null)));

            return new Cos(child);
        }
	}
}
