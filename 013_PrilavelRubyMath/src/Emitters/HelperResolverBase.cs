/*
 * Turns a null from a subclass's CreateExpression into NotSupportedException, so Resolve never
 * returns null.
 */
using Prilavel.RubyMath.Expressions;

namespace Prilavel.RubyMath.Emitters
{
    public abstract class HelperResolverBase : IHelperResolver
    {
        public IExpression Resolve(string helper)
        {
            var result = CreateExpression(helper);
            if (result != null) return result;
            // The message carries the helper text, including its brackets as ASTEmitter passes
            // them.
            throw new System.NotSupportedException(string.Format("Helper '{0}' is not supported.", helper));
        }

        /// <summary>
        /// Used for helpers whose inner value is not a constant string; the prefix and suffix are
        /// the helper's brackets.
        /// </summary>
        public IExpression Resolve(string prefix, string sufix, IExpression<string> helper)
        {
            var result = CreateExpression(prefix, sufix, helper);
            if (result != null) return result;
            throw new System.NotSupportedException("Complex Helper is not supported.");
        }

        protected abstract IExpression CreateExpression(string helper);
        protected abstract IExpression CreateExpression(string prefix, string sufix, IExpression<string> helper);
    }
}
