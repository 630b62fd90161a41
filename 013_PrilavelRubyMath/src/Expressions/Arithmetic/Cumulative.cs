namespace Prilavel.RubyMath.Expressions.Arithmetic
{
	/// <summary>
	/// An integer multiple of a value, printed and evaluated as Value*Factor.
	/// </summary>
	public class Cumulative : Expression<double>
	{
		private readonly IExpression<double> _value;
		private readonly int _factor;

		protected Cumulative(IExpression<double> value, int factor)
		{
			_value = value;
			_factor = factor;
		}

		public IExpression<double> Value
		{
			get { return _value; }
		}

		public int Factor
		{
			get { return _factor; }
		}

		public override double GetResult(IContext context)
		{
			return Compute(_value, _factor, context);
		}

		/// <summary>
		/// The context defaults to null so constants can be folded at construction time.
		/// </summary>
		private static double Compute(IExpression<double> value, int factor, IContext context = null)
		{
			var raw = value.GetResult(context);
			var multiplied = raw*factor;
			return multiplied;
		}

		public override bool Equals(object obj)
		{
			var other = obj as Cumulative;
			return other != null
					&& _factor == other._factor &&
						other.Value.Equals(Value);
		}

		public override IExpression Visit(IExpressionModifier modifier)
		{
			var newValue = Expression.Cast<double>(_value.Visit(modifier));
			// A reference check keeps this node when the visit returned the child as it was.
			var visitResult = ReferenceEquals(newValue, _value) ? this : New(newValue, _factor);
			return modifier.Modify(visitResult);
		}

		public static IExpression<double> New(IExpression<double> value, int factor)
		{
			// Nested multiples collapse by multiplying factors: (a*2)*3 becomes a*6.
			var cumulative = value as Cumulative;
			if (cumulative != null)
			{
				return new Cumulative(cumulative._value, cumulative._factor*factor);
			}

			// Factor 0 gives the constant 0, and factor 1 returns the value itself. A constant
			// value folds, so 2.5 with factor 4 becomes 10.
			if (factor == 0) return Constant<double>.New(0);
			if (factor == 1) return value;

			var constant = value as Constant<double>;
			if (constant != null)
			{
				var result = Compute(value, factor);
				return Constant<double>.New(result);
			}
			return new Cumulative(value, factor);
		}

		public IExpression<double> Mul(Constant<double> factor)
		{
			// The product goes through Mul, which keeps a multiple only when the new factor is
			// whole: (a*2)*2.5 gives a*5, while (a*2)*0.75 stays a Mul node.
			return Arithmetic.Mul.New(this, factor);
		}

		public override string ToString()
		{
			return string.Format("{0}*{1}", _value.ToStringAsElement(), _factor);
		}
	}
}
