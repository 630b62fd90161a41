/*
 * Base for one-child nodes with a typed child. Visit works as in the untyped base, passing the
 * visited child through Expression.Cast<TChild> before the factory rebuilds and re-simplifies the
 * node.
 */
namespace Prilavel.RubyMath.Expressions
{
	using System;

	public abstract class UnaryExpression<TChild, TResult> : Expression<TResult>
	{
		private readonly Func<IExpression<TChild>, IExpression<TResult>> _factory;

		protected UnaryExpression(IExpression<TChild> child, Func<IExpression<TChild>, IExpression<TResult>> factory)
		{
			Child = child;
			_factory = factory;
		}

		public IExpression<TChild> Child { get; private set; }
		public override IExpression Visit(IExpressionModifier modifier)
		{
			var newChild = Expression.Cast<TChild>(Child.Visit(modifier));
			var visitResult = Equals(newChild, Child) ? this : _factory(newChild);
			return modifier.Modify(visitResult);
		}

		public override bool Equals(object obj)
		{
			var unary = obj as UnaryExpression<TChild, TResult>;
			if (unary == null) return false;
			// Dtr(x) and Negative(x) share this base, so without the type check they would compare
			// equal.
			if (unary.GetType() != GetType()) return false;
			return Child.Equals(unary.Child);
		}
	}
}
