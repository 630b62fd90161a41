/*
 * Negates a double expression. New cancels double negation, so -(-x) is x, and folds constants, so
 * negating 3 gives -3.
 */
namespace Prilavel.RubyMath.Expressions.Arithmetic
{
	using Converters;

	public class Negative : UnaryExpression<double, double>
	{
		private Negative(IExpression<double> child)
			: base(child, New)
		{
		}

		public override double GetResult(IContext context)
		{
			return -1*Child.GetResult(context);
		}

		public static IExpression<double> New(IExpression<double> child)
		{
			if (child is Negative) return ((Negative) child).Child;
			if (!(child is Constant<double>)) return new Negative(child);
			return Constant<double>.New(-1*child.GetResult(null));
		}

		public override string ToString()
		{
			var parent = Child as ToDouble<object>;
			var parentIsObject = parent != null && parent.Child is ObjectEnvelope;
			// Function calls, and values converted from an ObjectEnvelope, print without
			// parentheses, as in -dtr(x); other children print with them, as in -(a+b).
			return Child is IFunction || parentIsObject
				? string.Format("-{0}", Child) 
				: string.Format("-({0})", Child);
		}
	}
}
