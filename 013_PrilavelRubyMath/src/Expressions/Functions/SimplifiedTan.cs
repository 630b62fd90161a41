/*
 * Tangent node whose factory sends Dtr children, and additive children with a Dtr operand, to
 * DTan. It cancels a SimplifiedAtan child, and folds a constant child only into 0, ±1 or a
 * MathConstants value.
 */
using Prilavel.RubyMath.Expressions.Arithmetic;
using Prilavel.RubyMath.Expressions.Converters;
using Prilavel.RubyMath.Expressions.Logical;
using Prilavel.RubyMath.Helpers;
using System;

namespace Prilavel.RubyMath.Expressions.Functions {
	public class SimplifiedTan : UnaryExpression<double, double>, IFunction {
		private SimplifiedTan(IExpression<double> child) : base(child, New) {}

		public override double GetResult(IContext context) {
            return Math.Tan(Child.GetResult(context));
        }

		public override string ToString() {
			return string.Format("tan({0})", Child);
		}

		public static IExpression<double> New(IExpression<double> child) {
			// Checked before any other rewrite, so a Dtr child always becomes DTan of that child's
			// own child.
			if (child is Dtr)
				return DTan.New((child as Dtr).Child);

			AdditiveExpression additiveExpression = child as AdditiveExpression;
			if(additiveExpression != null) {
				// Both operands are wrapped in Rtd.New, even the one that is not Dtr, before
				// FactoryMethod rebuilds the sum for DTan.
				if(additiveExpression.Left is Dtr || additiveExpression.Right is Dtr) {
					return DTan.New(additiveExpression.FactoryMethod(Rtd.New(additiveExpression.Left), Rtd.New(additiveExpression.Right)));
				}
			}

			// tan(atan(x)) collapses to x.
			if(child is SimplifiedAtan) {
				return ((SimplifiedAtan) child).Child;
			}

			IExpression<double> result = new SimplifiedTan(child);
			if(child is Constant<double>) {
				double tanResult = result.GetResult(null);
				// Example: child 0 gives 0 and folds. Child 1 gives about 1.557, which stays
				// tan(1) unless MathConstants recognises it.
				if(tanResult == 0 || Math.Abs(tanResult) == 1)
					result = Constant<double>.New(tanResult);
				else if(MathConstants.GetName(tanResult) != null)
					result = Constant<double>.New(tanResult);
			}
			return result;
		}
	}
}
