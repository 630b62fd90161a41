/*
 * Evaluates the child, stores the value in the context under Identifier, and returns it, so an
 * assignment can sit inside a larger expression.
 */
namespace Prilavel.RubyMath.Expressions.Context
{
	public partial class Set<T> : UnaryExpression<T, T>, ISet
	{
		public string Identifier { get; private set; }

		public override T GetResult(IContext context)
		{
			var result = Child.GetResult(context);
			context.Set(Identifier, result);
			return result;
		}

		public override string ToString()
		{
			return string.Format("{0}={1}", Identifier, Child);
		}
	}
}
