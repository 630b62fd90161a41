/*
 * Arccosine node whose factory first cancels an enclosing SimplifiedCos. It folds a constant child
 * only when the result is a recognisable value, so other constants keep their symbolic acos form.
 */
using Prilavel.RubyMath.Helpers;
using System;

namespace Prilavel.RubyMath.Expressions.Functions
{
	public class SimplifiedAcos : UnaryExpression<double, double>, IFunction
	{
        private SimplifiedAcos(IExpression<double> child) : base(child, New) { }

		public override double GetResult(IContext context)
		{
            return Math.Acos(Child.GetResult(context));
        }

		public override string ToString()
		{
			return string.Format("acos({0})", Child);
		}

		public static IExpression<double> New(IExpression<double> child)
        {
            // acos(cos(x)) is reduced to x by returning the cosine node's own child.
            if(child is SimplifiedCos)
                return ((SimplifiedCos) child).Child;

            IExpression<double> result = new SimplifiedAcos(child);
			if(child is Constant<double>) {
				double acosResult = result.GetResult(null);
                // The node is built first and evaluated without a context. The result folds if it
                // is 0, ±1 or a value MathConstants names; e.g. child 1 gives 0 and folds.
                if(acosResult == 0 || Math.Abs(acosResult) == 1)
					result = Constant<double>.New(acosResult);
				else if(MathConstants.GetName(acosResult) != null)
					result = Constant<double>.New(acosResult);
			}
			return result;
        }
	}
}
