/*
 * Two-argument arctangent node. Left is passed as the y argument of Math.Atan2 and Right as x. New
 * folds only when both sides are constants; if just one side is constant, the node is kept.
 */
using System;

namespace Prilavel.RubyMath.Expressions.Functions
{
    public class Atan2 : BinaryExpression<double, double>, IFunction
    {
        private Atan2(IExpression<double> left, IExpression<double> right) : base(left, right, New) { }

        public override double GetResult(IContext context)
        {
            return Math.Atan2(Left.GetResult(context), Right.GetResult(context));
        }

        public static IExpression<double> New(IExpression<double> left, IExpression<double> right)
        {
            // Example: New(1, -1) folds to about 2.356 (3π/4), since Math.Atan2 picks the quadrant
            // from the signs of both values.
            if(left is Constant<double> && right is Constant<double>)
                return Constant<double>.New(Math.Atan2(left.GetResult(null), right.GetResult(null)));

            return new Atan2(left, right);
        }

        public override string ToString()
        {
            return string.Format("atan2({0}, {1})", Left, Right);
        }
    }
}
