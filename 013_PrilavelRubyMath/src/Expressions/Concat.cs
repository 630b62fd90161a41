/*
 * Builds string-concatenation nodes whose factory folds constant operands. The nodes print either
 * as a concat(...) call or, in resolving mode, as inline template text with @(...) around embedded
 * expressions.
 */
using Prilavel.RubyMath.Expressions.Converters;

namespace Prilavel.RubyMath.Expressions
{
    public class Concat : Expression<string>
    {
        private readonly bool _resolving;
        private readonly IExpression _left;
        private readonly IExpression _right;

        private Concat(IExpression left, IExpression right, bool resolving)
        {
            _left = left;
            _right = right;
            _resolving = resolving;
        }

        public IExpression Left { get { return _left; } }
        public IExpression Right { get { return _right; } }

        /// <summary>
        /// Each side is evaluated as an object and formatted, so non-string results such as numbers
        /// are joined through their own ToString, and a null result adds nothing.
        /// </summary>
        public override string GetResult(IContext context)
        {
            return string.Format("{0}{1}", Left.GetResultAsObject(context), Right.GetResultAsObject(context));
        }

        public override string ToString()
        {
            return _resolving
                ? string.Format("{0}{1}", At(Left), At(Right))
                : string.Format("concat({0}, {1})", Left, Right);
        }

        /// <summary>
        /// Gives one operand's text for resolving mode. String constants appear raw. Other nodes
        /// are wrapped in @(...) unless they are nested Concats, helper placeholders, or
        /// ToLiteralString nodes that don't wrap a helper. Example: 'Hi ' followed by x prints as
        /// Hi @(x).
        /// </summary>
        private string At(IExpression c)
        {
            var str = c as Constant<string>;
            if (str != null)
            {
                return str.GetResult(null);
            }
            var toStr = c as ToLiteralString;
            return c is Concat || c is SimplifyingHelperResolver.Helper || (toStr != null && !(toStr.Child is SimplifyingHelperResolver.Helper))
                ? c.ToString() 
                : string.Format("@({0})", c);
        }

        public static IExpression<string> New(IExpression left, IExpression right, bool resolving)
        {
            // Two constants of any type fold into one string constant, so 'a' and 1 become 'a1'.
            // An empty or null string constant on either side drops out. If the remaining side is
            // not a string, it is wrapped in ToLiteralString so the result stays string-typed.
            if (left is Constant && right is Constant)
            {
                return Constant<string>.New(string.Format("{0}{1}", left.GetResultAsObject(null), right.GetResultAsObject(null)));
            }
            if (left is Constant<string> && string.IsNullOrEmpty(((Constant<string>) left).GetResult(null)))
            {
                var rs = right as IExpression<string>;
                return rs ?? new ToLiteralString(right);
            }
            if (right is Constant<string> && string.IsNullOrEmpty(((Constant<string>)right).GetResult(null)))
            {
                var ls = left as IExpression<string>;
                return ls ?? new ToLiteralString(left);
            }
            return new Concat(left, right, resolving);
        }

        public override IExpression Visit(IExpressionModifier modifier)
        {
            // The node is rebuilt through New only when a child changed, so a changed child that
            // became a constant can fold away.
            var l = _left.Visit(modifier);
            var r = _right.Visit(modifier);
            return modifier.Modify(l == Left && r == Right
                ? (IExpression<string>) this
                : New(l, r, _resolving));
        }
    }
}
