/*
 * Sine node whose factory reroutes Dtr children, and additive children with a Dtr side, to DSin.
 * It cancels a SimplifiedAsin child, and folds a constant child only when the value is 0, ±1 or
 * known to MathConstants.
 */
using Prilavel.RubyMath.Expressions.Arithmetic;
using Prilavel.RubyMath.Expressions.Converters;
using Prilavel.RubyMath.Expressions.Logical;
using Prilavel.RubyMath.Helpers;
using System;

namespace Prilavel.RubyMath.Expressions.Functions {
	public class SimplifiedSin : UnaryExpression<double, double>, IFunction {
		private SimplifiedSin(IExpression<double> child) : base(child, New) {}

		public override double GetResult(IContext context) {
            return Math.Sin(Child.GetResult(context));
        }

		public override string ToString() {
			return string.Format("sin({0})", Child);
		}

		public static IExpression<double> New(IExpression<double> child) {
			// The Dtr test runs before the inverse cancellation, so a Dtr child always goes to
			// DSin.
			if (child is Dtr)
				return DSin.New((child as Dtr).Child);

			AdditiveExpression additiveExpression = child as AdditiveExpression;
			if(additiveExpression != null) {
				// Only one side of the sum needs to be Dtr. Both sides then pass through Rtd.New
				// and are recombined with FactoryMethod.
				if(additiveExpression.Left is Dtr || additiveExpression.Right is Dtr) {
					return DSin.New(additiveExpression.FactoryMethod(Rtd.New(additiveExpression.Left), Rtd.New(additiveExpression.Right)));
				}
			}

			// sin(asin(x)) yields x without building a node.
			if(child is SimplifiedAsin) {
				return ((SimplifiedAsin) child).Child;
			}

			IExpression<double> result = new SimplifiedSin(child);
			if(child is Constant<double>) {
				double sinResult = result.GetResult(null);
				// Example: child 0 gives 0 and folds. Child 1 gives about 0.841, which remains
				// sin(1) unless MathConstants has a name for it.
				if(sinResult == 0 || Math.Abs(sinResult) == 1)
					result = Constant<double>.New(sinResult);
				else if(MathConstants.GetName(sinResult) != null)
					result = Constant<double>.New(sinResult);
			}
			return result;
		}
	}
}
