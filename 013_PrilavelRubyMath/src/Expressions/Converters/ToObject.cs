/*
 * Exposes any expression as object-typed by boxing its value through GetResultAsObject; New
 * returns expressions that are already IExpression<object> unchanged instead of wrapping them
 * again.
 */
namespace Prilavel.RubyMath.Expressions.Converters
{
	using System;
	using System.Globalization;

	public class ToObject : UnaryExpression<object>
	{
		private ToObject(IExpression child)
			: base(child, New)
		{
		}

		public override object GetResult(IContext context)
		{
			return Child.GetResultAsObject(context);
		}

		public static IExpression<object> New(IExpression source)
		{
			if (source is IExpression<object>) return (IExpression<object>) source;
			return new ToObject(source);
		}

		public override string ToString()
		{
			return Child.ToString();
		}
	}
}
