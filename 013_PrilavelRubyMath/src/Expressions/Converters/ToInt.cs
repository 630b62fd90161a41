namespace Prilavel.RubyMath.Expressions.Converters
{
	using System;
	using System.Globalization;
	using System.Reflection;

	public static class ToInt
	{
		public static IExpression<int> New(IExpression source)
		{
			var input = source;
			if (input.ResultType == typeof(object) && !(input is IExpression<object>)) input = new ObjectEnvelope(input);
			var helperType = typeof(ToInt<>).MakeGenericType(input.ResultType);
			var methodInfo = helperType.GetMethod("New");
			return (IExpression<int>) methodInfo.Invoke(null, new object[] {input});
		}
	}

	public class ToInt<T> : UnaryExpression<T, int>
	{
		private ToInt(IExpression<T> child) : base(child, ToInt.New)
		{
		}

		public override int GetResult(IContext context)
		{
			if (Child.ResultType == typeof (string))
			{
				var asString = Child.GetResult(context) as string;
				return ParseStringAsInt(asString);
			}

			// Convert.ToInt32 rounds a double to the nearest integer and sends halves to the even
			// one: 2.5 gives 2, 3.5 gives 4 and 2.7 gives 3.
			return Convert.ToInt32(Child.GetResult(context), CultureInfo.InvariantCulture);
		}

		private static int ParseStringAsInt(string input)
		{
			int result;
			// Text that is not a whole number, such as "2.5" or "a+1", is compiled as an
			// expression and evaluated with no context.
			if (!int.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
			{
				return RubyMathEngine.Compile<int>(input, null).GetResult(null);
			}

			return result;
		}

		public static IExpression<int> New(IExpression<T> source)
		{
			if (source.ResultType == typeof (int)) return (IExpression<int>) source;
			if (source is Constant<double>) return Constant<int>.New(Convert.ToInt32(source.GetResult(null), CultureInfo.InvariantCulture));
			if (source is Constant<string>) return Constant<int>.New(ParseStringAsInt((source.GetResult(null)) as string));
			return new ToInt<T>(source);
		}

		public override string ToString()
		{
			return Child.ToString();
		}

		public override bool Equals(object obj)
		{
			var toInt = obj as ToInt<T>;
			return toInt != null && toInt.Child.Equals(Child);
		}
	}
}
