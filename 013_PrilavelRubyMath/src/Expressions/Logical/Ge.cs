/*
 * Compares two numeric expressions with >= and yields a boolean. When both operands are constants,
 * the factory folds the comparison into a Constant<bool>, so Ge.New(3, 2) gives a true constant
 * and no Ge node.
 */
namespace Prilavel.RubyMath.Expressions.Logical
{
    public class Ge : BinaryExpression<double, bool>
    {
        private Ge(IExpression<double> left, IExpression<double> right) : base(left, right, New)
        {
        }

        public override bool GetResult(IContext context)
        {
            return Left.GetResult(context) >= Right.GetResult(context);
        }

        public new static IExpression<bool> New(IExpression<double> left, IExpression<double> right)
        {
            return left is Constant<double> && right is Constant<double>
                ? Constant<bool>.New(left.GetResult(null) >= right.GetResult(null))
                : new Ge(left, right);
        }

        public override string ToString()
        {
            return string.Format("{0}>={1}", Left.ToStringAsElement(), Right.ToStringAsElement());
        }
    }
}
