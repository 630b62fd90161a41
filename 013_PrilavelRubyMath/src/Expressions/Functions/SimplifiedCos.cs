/*
 * Cosine node whose factory rewrites the child before building anything. A Dtr child, or an
 * additive child with a Dtr side, is redirected to DCos. A SimplifiedAcos child cancels out. A
 * constant child folds only to 0, ±1 or a value MathConstants names.
 */
using Prilavel.RubyMath.Expressions.Arithmetic;
using Prilavel.RubyMath.Expressions.Converters;
using Prilavel.RubyMath.Expressions.Logical;
using Prilavel.RubyMath.Helpers;
using System;

namespace Prilavel.RubyMath.Expressions.Functions {
	public class SimplifiedCos : UnaryExpression<double, double>, IFunction {
		private SimplifiedCos(IExpression<double> child) : base(child, New) { }

		public override double GetResult(IContext context) {
            return Math.Cos(Child.GetResult(context));
        }

		public override string ToString() {
			return string.Format("cos({0})", Child);
		}

		public static IExpression<double> New(IExpression<double> child) {
			// This check comes first, so a Dtr child never reaches the acos cancellation or the
			// folding below.
			if (child is Dtr)
				return DCos.New((child as Dtr).Child);

			AdditiveExpression additiveExpression = child as AdditiveExpression;
			if(additiveExpression != null) {
				// Each side goes through Rtd.New, the pair is rebuilt with the node's own
				// FactoryMethod, and the result goes to DCos.
				if(additiveExpression.Left is Dtr || additiveExpression.Right is Dtr) {
					return DCos.New(additiveExpression.FactoryMethod(Rtd.New(additiveExpression.Left), Rtd.New(additiveExpression.Right)));
				}
			}

			// cos(acos(x)) returns x directly, skipping the node.
			if(child is SimplifiedAcos) {
				return ((SimplifiedAcos) child).Child;
			}

			IExpression<double> result = new SimplifiedCos(child);
			if(child is Constant<double>) {
				double cosResult = result.GetResult(null);
				// Example: child 0 gives 1 and folds to a Constant; child 2 gives about -0.416 and
				// stays cos(2) unless MathConstants names it.
				if(cosResult == 0 || Math.Abs(cosResult) == 1)
					result = Constant<double>.New(cosResult);
				else if(MathConstants.GetName(cosResult) != null)
					result = Constant<double>.New(cosResult);
			}
			return result;
		}
	}
}
