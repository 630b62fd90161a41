/*
 * Computes the arcsine in degrees, and its factory folds constant arguments into numbers when a
 * node is created.
 */
using Prilavel.RubyMath.Expressions.Functions;
using static System.Math;

namespace Prilavel.RubyMath.Expressions.Functions
{
    public class DAsin : UnaryExpression<double, double>, IFunction
    {
        private DAsin(IExpression<double> child) : base(child, New)
        {
        }

        public override double GetResult(IContext context)
        {
            return System.Math.Asin(Child.GetResult(context)) * 180 / System.Math.PI;
        }

        public static IExpression<double> New(IExpression<double> arg)
        {
            return New(arg, false);
        }

        /// <summary>
        /// For a constant argument the degree result is computed once. A result that IsInteger or
        /// IsPi accepts is always returned as a constant, so dasin(1) becomes the cached 90. Other
        /// constant results such as dasin(0.3) stay folded unless simplifying is true, which keeps
        /// the node.
        /// </summary>
        public static IExpression<double> New(IExpression<double> arg, bool simplifying)
        {
            IExpression<double> ret = null;
            var cons = arg as Constant<double>;
            if (cons != null)
            {
                ret = Constant<double>.New(Asin(arg.GetResult(null)) * 180 / PI);
                if (Constant.IsInteger(ret) || Constant.IsPi(ret))
                    return ret;
            }
                    
            return arg is Constant<double> && !simplifying ? ret : new DAsin(arg);
        }

        public override string ToString()
        {
            return string.Format("dasin({0})", Child);
        }
    }
}
