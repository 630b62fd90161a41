/*
 * Logical AND node over two boolean expressions. GetResult uses &&, so Right is evaluated only
 * when Left is true. New looks at the right operand for a constant before the left one.
 */
using Prilavel.RubyMath.Expressions.Converters;

namespace Prilavel.RubyMath.Expressions.Logical
{
    /// <summary>
    /// Simplification: `false && x`false; a && `true`a;    
    /// </summary>
    public class And : BinaryExpression<bool, bool>
    {
        private And(IExpression<bool> left, IExpression<bool> right) : base(left, right, New) { }

        public override bool GetResult(IContext context)
        {
            return Left.GetResult(context) && Right.GetResult(context);
        }

        public static IExpression<bool> New(IExpression<bool> left, IExpression<bool> right)
        {
            // Example: New(x, true) returns x unchanged, while New(x, false) returns that false
            // constant itself.
            if(right is Constant<bool>)
                return right.GetResult(null) ? left : right;

            // Reached only when right is not constant: a true left returns right, and a false left
            // returns left.
            if(left is Constant<bool>)
                return left.GetResult(null) ? right : left;

            if(left is Constant<bool> && right is Constant<bool>)
                return Constant<bool>.New(left.GetResult(null) && right.GetResult(null));

            return new And(left, right);
        }

        public override string ToString()
        {
            // Both sides go through ToStringAsElement, so compound operands print in parentheses,
            // e.g. "(a<b)&&(c<d)".
            return string.Format("{0}&&{1}", Left.ToStringAsElement(), Right.ToStringAsElement());
        }
    }
}
