/*
 * Less-than comparison of two double expressions that yields a bool. New folds a pair of constants
 * into Constant<bool>; e.g. 2 and 3 give true, and NaN on either side gives false.
 */
using Prilavel.RubyMath.Expressions.Converters;

namespace Prilavel.RubyMath.Expressions.Logical
{
    public class Lt : BinaryExpression<double, bool>
    {
        private Lt(IExpression<double> left, IExpression<double> right) : base(left, right, New) { }

        public override bool GetResult(IContext context)
        {
            return Left.GetResult(context) < Right.GetResult(context);
        }
        
        public static IExpression<bool> New(IExpression<double> left, IExpression<double> right)
        {
            if(left is Constant<double> && right is Constant<double>)
                return Constant<bool>.New(left.GetResult(null) < right.GetResult(null));

            return new Lt(left, right);
        }

        public override string ToString()
        {
            // Each operand goes through ToStringAsElement, so a compound side such as a sum is
            // printed inside parentheses.
            return string.Format("{0}<{1}", Left.ToStringAsElement(), Right.ToStringAsElement());
        }
    }
}
