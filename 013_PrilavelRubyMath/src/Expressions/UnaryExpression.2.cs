/*
 * Base for one-child nodes whose child can have any result type. Visit transforms the child first
 * and rebuilds through the factory only when the new child differs by Equals. It then passes the
 * resulting node to the modifier.
 */
namespace Prilavel.RubyMath.Expressions
{
	using System;
	using Converters;

	public abstract class UnaryExpression<TResult> : Expression<TResult>
	{
		private readonly Func<IExpression, IExpression<TResult>> _factory;

		protected UnaryExpression(IExpression child, Func<IExpression, IExpression<TResult>> factory)
		{
			Child = child;
			_factory = factory;
		}

		public IExpression Child { get; private set; }
		public override IExpression Visit(IExpressionModifier modifier)
		{
			var newChild = Child.Visit(modifier);
			var visitResult = Equals(newChild, Child) ? this : _factory(newChild);
			return modifier.Modify(visitResult);
		}
	}
}
