/*
 * Lets hashed collections compare expressions by their own Equals and GetHashCode; a null first
 * argument throws.
 */
namespace Prilavel.RubyMath.Expressions
{
	using System.Collections.Generic;

	internal class ExpressionEqualityComparer : IEqualityComparer<IExpression>
	{
		public bool Equals(IExpression x, IExpression y)
		{
			return x.Equals(y);
		}

		public int GetHashCode(IExpression obj)
		{
			return obj.GetHashCode();
		}
	}
}
