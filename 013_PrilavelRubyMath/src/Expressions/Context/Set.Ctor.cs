namespace Prilavel.RubyMath.Expressions.Context
{
	public partial class Set<T>
	{
		/// <summary>
		/// A visit that changes the value rebuilds the assignment to the same identifier.
		/// </summary>
		public Set(string identifier, IExpression<T> value)
			: base(value, v => new Set<T>(identifier, v))
		{
			Identifier = identifier;
		}
	}
}
