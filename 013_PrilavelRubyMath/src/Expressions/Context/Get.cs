/*
 * Reads the value stored under Identifier from the context at evaluation time. Cast makes a Get of
 * another type for the same Identifier, and because the node has no children, Visit just hands it
 * to the modifier.
 */
namespace Prilavel.RubyMath.Expressions.Context
{
	public class Get<T> : Expression<T>, ICasteable, IGet
	{
		public Get(string identifier)
		{
			Identifier = identifier;
		}

		public string Identifier { get; private set; }

		public override T GetResult(IContext context)
		{
			return context.Get<T>(Identifier);
		}

		public IExpression<TNew> Cast<TNew>()
		{
			return new Get<TNew>(Identifier);
		}

		public override IExpression Visit(IExpressionModifier modifier)
		{
			return modifier.Modify(this);
		}

		public override string ToString()
		{
			return this.Identifier;
		}
	}
}
