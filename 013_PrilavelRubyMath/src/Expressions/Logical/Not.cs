namespace Prilavel.RubyMath.Expressions.Logical
{
    public class Not : UnaryExpression<bool, bool>
    {
        private Not(IExpression<bool> child) : base(child, New) { }

        public override bool GetResult(IContext context)
        {
            return !Child.GetResult(context);
        }

        public static IExpression<bool> New(IExpression<bool> child)
        {
            // A constant folds, and a double negation cancels.
            if (child is Constant<bool>) return Constant<bool>.New(!child.GetResult(null));
            if (child is Not) return ((Not) child).Child;
            return new Not(child);
        }

        public override string ToString()
        {
            return string.Format("!{0}", Child.ToStringAsElement());
        }
    }
}
