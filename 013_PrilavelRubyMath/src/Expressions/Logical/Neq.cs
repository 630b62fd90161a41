namespace Prilavel.RubyMath.Expressions.Logical
{
    /// <summary>
    /// Inequality of two operands of one type.
    /// </summary>
    public class Neq<T> : BinaryExpression<T, bool>
    {
        private Neq(IExpression<T> left, IExpression<T> right) : base(left, right, New)
        {
        }

        public override bool GetResult(IContext context)
        {
            return !Equals(Left.GetResult(context), Right.GetResult(context));
        }

        /// <summary>
        /// The emitter closes this by reflection for the right operand's type. Two constants fold.
        /// </summary>
        public static IExpression<bool> New<TNew>(IExpression<TNew> left, IExpression<TNew> right)
        {
            return left is Constant<TNew> && right is Constant<TNew>
                ? Constant<bool>.New(!Equals(left.GetResult(null), right.GetResult(null)))
                : new Neq<TNew>(left, right);
        }

        public override string ToString()
        {
            return string.Format("{0}!={1}", Left.ToStringAsElement(), Right.ToStringAsElement());
        }
    }
}
