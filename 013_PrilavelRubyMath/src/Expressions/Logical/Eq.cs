namespace Prilavel.RubyMath.Expressions
{
    /// <summary>
    /// An equality test, seen by the ternary rewrites that build a switch.
    /// </summary>
    public interface IEq
    {
        IExpression Left { get; }
        IExpression Right { get; }
    }
}

namespace Prilavel.RubyMath.Expressions.Logical
{
    /// <summary>
    /// Equality of two operands of one type.
    /// </summary>
    public class Eq<T> : BinaryExpression<T, bool>, IEq
    {
        private Eq(IExpression<T> left, IExpression<T> right) : base(left, right, New)
        {
        }

        IExpression IEq.Left { get { return Left; } }
        IExpression IEq.Right { get { return Right; } }

        public override bool GetResult(IContext context)
        {
            return Equals(Left.GetResult(context), Right.GetResult(context));
        }

        /// <summary>
        /// The emitter closes this by reflection for the right operand's type. Two constants fold.
        /// </summary>
        public static IExpression<bool> New<TNew>(IExpression<TNew> left, IExpression<TNew> right)
        {
            return left is Constant<TNew> && right is Constant<TNew>
                ? Constant<bool>.New(Equals(left.GetResult(null), right.GetResult(null)))
                : new Eq<TNew>(left, right);
        }

        public override string ToString()
        {
            return string.Format("{0}=={1}", Left.ToStringAsElement(), Right.ToStringAsElement());
        }
    }
}
