using System;

namespace Prilavel.RubyMath.Expressions
{
    /// <summary>
    /// Base for nodes with two children of one type. A visit that changes a child rebuilds the
    /// node through FactoryMethod, the simplifying New of the subclass.
    /// </summary>
    public abstract class BinaryExpression<TIn, TOut> : Expression<TOut>
    {
        protected BinaryExpression(IExpression<TIn> left, IExpression<TIn> right, Func<IExpression<TIn>, IExpression<TIn>, IExpression<TOut>> factoryMethod)
        {
            Left = left;
            Right = right;
            FactoryMethod = factoryMethod;
        }

        public IExpression<TIn> Left { get; private set; }
        public IExpression<TIn> Right { get; private set; }
        public Func<IExpression<TIn>, IExpression<TIn>, IExpression<TOut>> FactoryMethod { get; private set; }

        public bool SameLeft(BinaryExpression<TIn, TOut> other)
        {
            return Left.Equals(other.Left);
        }

        public bool SameRight(BinaryExpression<TIn, TOut> other)
        {
            return Right.Equals(other.Right);
        }

        public override IExpression Visit(IExpressionModifier modifier)
        {
            var left = Cast<TIn>(Left.Visit(modifier));
            var right = Cast<TIn>(Right.Visit(modifier));
            return modifier.Modify(left == Left && right == Right ? this : FactoryMethod(left, right));
        }

        public override bool Equals(object obj)
        {
            var other = obj as BinaryExpression<TIn, TOut>;
            return other != null && other.GetType() == GetType() && SameLeft(other) && SameRight(other);
        }
    }
}
