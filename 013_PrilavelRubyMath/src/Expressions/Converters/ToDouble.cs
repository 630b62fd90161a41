namespace Prilavel.RubyMath.Expressions.Converters
{
	using System;
	using System.Globalization;
	using System.Reflection;

	public static class ToDouble
	{
		public static IExpression<double> New(IExpression source)
		{
			var input = source;
			if (input.ResultType == typeof (object) && !(input is IExpression<object>)) input = new ObjectEnvelope(input);
			var helperType = typeof(ToDouble<>).MakeGenericType(input.ResultType);
			var methodInfo = helperType.GetMethod("New");
			return (IExpression<double>) methodInfo.Invoke(null, new object[] {input});
		}
	}

	public class ToDouble<T> : UnaryExpression<T, double>
	{
		private ToDouble(IExpression<T> child) : base(child, ToDouble.New)
		{
		}

		public override double GetResult(IContext context)
		{
			if (Child.ResultType == typeof(string))
			{
				var asString = Child.GetResult(context) as string;
				return ParseStringAsDouble(asString);
			}

			return Convert.ToDouble(Child.GetResult(context), CultureInfo.InvariantCulture);
		}

		private static double ParseStringAsDouble(string input)
		{
			double result;
			// NumberStyles.Any accepts text such as "1,000.5" or "1e3"; text that does not parse,
			// such as "2*3", is compiled as an expression and evaluated with no context.
			if (!double.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
			{
				return RubyMathEngine.Compile<double>(input, null).GetResult(null);
			}

			return result;
		}

		public static IExpression<double> New(IExpression<T> source)
		{
			if (source.ResultType == typeof (double)) return (IExpression<double>) source;
			if (source is Constant<int>) return Constant<double>.New(Convert.ToDouble(source.GetResult(null), CultureInfo.InvariantCulture));
			if (source is Constant<string>) return Constant<double>.New(ParseStringAsDouble((source.GetResult(null)) as string));
			return new ToDouble<T>(source);
		}

		public override string ToString()
		{
			return Child.ToString();
		}

		public override bool Equals(object obj)
		{
			var toDouble = obj as ToDouble<T>;
			return toDouble != null && toDouble.Child.Equals(Child);
		}
	}
}
