using Prilavel.RubyMath.Expressions;

namespace Prilavel.RubyMath.Emitters
{
    /// <summary>
    /// Turns the helper tokens of a formula ($name$, #%name%#) into expressions.
    /// </summary>
    public interface IHelperResolver
    {
        IExpression Resolve(string helper);

        /// <summary>
        /// For a helper whose inner text is computed; helper yields the whole text, brackets
        /// included.
        /// </summary>
        IExpression Resolve(string prefix, string sufix, IExpression<string> helper);
    }
}
