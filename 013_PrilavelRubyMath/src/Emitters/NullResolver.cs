/*
 * Its factories return null, so each inherited Resolve throws NotSupportedException; ASTEmitter
 * uses it when given no resolver.
 */
namespace Prilavel.RubyMath.Emitters
{
    internal class NullResolver : HelperResolverBase
    {
        protected override Prilavel.RubyMath.Expressions.IExpression CreateExpression(string helper)
        {
            return null;
        }

        protected override Prilavel.RubyMath.Expressions.IExpression CreateExpression(string prefix, string sufix, Prilavel.RubyMath.Expressions.IExpression<string> helper)
        {
            return null;
        }
    }
}
