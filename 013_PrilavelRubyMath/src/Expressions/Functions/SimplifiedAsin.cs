/*
 * Arcsine node that cancels a directly nested SimplifiedSin. It folds a constant child only into
 * recognisable values, and otherwise keeps asin(c) symbolic.
 */
using Prilavel.RubyMath.Helpers;
using System;

namespace Prilavel.RubyMath.Expressions.Functions {
	public class SimplifiedAsin : UnaryExpression<double, double>, IFunction {
        private SimplifiedAsin(IExpression<double> child) : base(child, New) { }

		public override double GetResult(IContext context) {
			return Math.Asin(Child.GetResult(context));
		}

		public override string ToString() {
			return string.Format("asin({0})", Child);
		}

		public static IExpression<double> New(IExpression<double> child) {
			// asin(sin(x)) returns the sine node's child x, and no SimplifiedAsin is built.
			if(child is SimplifiedSin) {
				return ((SimplifiedSin) child).Child;
			}

			IExpression<double> result = new SimplifiedAsin(child);
			if(child is Constant<double>) {
				double asinResult = result.GetResult(null);
				// Example: child 0 gives 0 and folds. Child 0.3 gives about 0.3047, which folds
				// only if MathConstants.GetName knows it.
				if(asinResult == 0 || Math.Abs(asinResult) == 1)
					result = Constant<double>.New(asinResult);
				else if(MathConstants.GetName(asinResult) != null)
					result = Constant<double>.New(asinResult);
			}
			return result;
		}
	}
}
