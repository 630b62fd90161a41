/*
 * Exponential node. GetResult raises e to the child's value. New folds every constant child, not
 * only the 0 and 1 cases noted below.
 */
using System;

namespace Prilavel.RubyMath.Expressions.Functions
{
	/// <summary>
	/// Simplification: exp(0)`1; exp(1)`e
	/// </summary>
	public class Exp : UnaryExpression<double, double>, IFunction
	{
        private Exp(IExpression<double> child) : base(child, New) { }

		public override double GetResult(IContext context)
		{
            return Math.Exp(Child.GetResult(context));
		}

		public override string ToString()
		{
			return string.Format("exp({0})", Child);
		}

        public static IExpression<double> New(IExpression<double> child)
        {
            // Large constants such as 1000 fold to positive infinity, because Math.Exp overflows
            // double.
            if(child is Constant<double>)
                return Constant<double>.New(Math.Exp(child.GetResult(null)));

            return new Exp(child);
        }
	}
}
