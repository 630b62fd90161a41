/*
 * Arctangent node that removes a nested SimplifiedTan. It folds a constant child only when the
 * result is 0, ±1 or named by MathConstants.
 */
using Prilavel.RubyMath.Helpers;
using System;

namespace Prilavel.RubyMath.Expressions.Functions {
	public class SimplifiedAtan : UnaryExpression<double, double>, IFunction {
		private SimplifiedAtan(IExpression<double> child) : base(child, New) {}

		public override double GetResult(IContext context) {
            return Math.Atan(Child.GetResult(context));
        }

		public override string ToString() {
			return string.Format("atan({0})", Child);
		}
		
		public static IExpression<double> New(IExpression<double> child) {
			// atan(tan(x)) is reduced to x by returning the tangent node's child.
			if(child is SimplifiedTan) {
				return ((SimplifiedTan) child).Child;
			}

			IExpression<double> result = new SimplifiedAtan(child);
			if(child is Constant<double>) {
				double atanResult = result.GetResult(null);
				// Example: child 0 yields 0 and folds to a Constant. Child 2 yields about 1.107,
				// which stays atan(2) unless MathConstants names that value.
				if(atanResult == 0 || Math.Abs(atanResult) == 1)
					result = Constant<double>.New(atanResult);
				else if(MathConstants.GetName(atanResult) != null)
					result = Constant<double>.New(atanResult);
			}
			return result;
		}
	}
}
