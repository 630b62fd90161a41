/*
 * Computes the arccosine in degrees, and its factory folds constant arguments into numbers when a
 * node is created.
 */
using Prilavel.RubyMath.Expressions.Functions;
using static System.Math;

namespace Prilavel.RubyMath.Expressions.Functions
{
    public class DAcos : UnaryExpression<double, double>, IFunction
    {
        private DAcos(IExpression<double> child) : base(child, New)
        {
        }

        public override double GetResult(IContext context)
        {
            return System.Math.Acos(Child.GetResult(context)) * 180 / System.Math.PI;
        }

        public static IExpression<double> New(IExpression<double> arg)
        {
            return New(arg, false);
        }

        /// <summary>
        /// For a constant argument the degree result is computed once. A result that IsInteger or
        /// IsPi accepts is always returned as a constant, so dacos(0.5) becomes 60. Other constant
        /// results stay folded unless simplifying is true, in which case the dacos node is kept.
        /// </summary>
        public static IExpression<double> New(IExpression<double> arg, bool simplifying)
        {
            IExpression<double> ret = null;
            var cons = arg as Constant<double>;
            if (cons != null)
            {
                ret = Constant<double>.New(System.Math.Acos(arg.GetResult(null)) * 180 / PI);
                if (Constant.IsInteger(ret) || Constant.IsPi(ret))
                    return ret;
            }
                    
            return arg is Constant<double> && !simplifying ? ret : new DAcos(arg);
        }

        public override string ToString()
        {
            return string.Format("dacos({0})", Child);
        }
    }
}
