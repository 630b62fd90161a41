namespace Prilavel.RubyMath.Expressions.Logical
{
    /// <summary>
    /// Simplification: `true || x`true; a || `false`a;
    /// </summary>
    public class Or : BinaryExpression<bool, bool>
    {
        private Or(IExpression<bool> left, IExpression<bool> right) : base(left, right, New) { }

        public override bool GetResult(IContext context)
        {
            // The || short-circuits, so Right is not evaluated when Left is true.
            return Left.GetResult(context) || Right.GetResult(context);
        }

        public static IExpression<bool> New(IExpression<bool> left, IExpression<bool> right)
        {
            // A constant on either side decides: true replaces the whole expression, false drops
            // out and leaves the other operand.
            if (right is Constant<bool>)
                return right.GetResult(null) ? right : left;
            if (left is Constant<bool>)
                return left.GetResult(null) ? left : right;
            return new Or(left, right);
        }

        public override string ToString()
        {
            return string.Format("{0}||{1}", Left.ToStringAsElement(), Right.ToStringAsElement());
        }
    }
}
