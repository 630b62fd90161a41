/*
 * Computes the tangent of an angle given in degrees, and its factory folds constant arguments into
 * numbers when a node is created.
 */
using static System.Math;

namespace Prilavel.RubyMath.Expressions.Functions
{
    public class DTan : UnaryExpression<double, double>, IFunction
    {
        private DTan(IExpression<double> child) : base(child, New)
        {
        }

        public override double GetResult(IContext context)
        {
            return Tan(Child.GetResult(context) * PI / 180);
        }

        public static IExpression<double> New(IExpression<double> arg)
        {
            return New(arg, false);
        }

        /// <summary>
        /// A constant whose result IsInteger or IsPi accepts is always returned as a constant, so
        /// dtan(0) becomes the cached 0. Other constant results stay folded unless simplifying is
        /// true, in which case the dtan node is kept.
        /// </summary>
        public static IExpression<double> New(IExpression<double> arg, bool simplifying)
        {
            IExpression<double> ret = null;
            var cons = arg as Constant<double>;
            if (cons != null)
            {
                ret = Constant<double>.New(Tan(arg.GetResult(null) * PI / 180));
                if (Constant.IsInteger(ret) || Constant.IsPi(ret))
                    return ret;
            }
                    
            return arg is Constant<double> && !simplifying ? ret : new DTan(arg);
        }

        public override string ToString()
        {
            return string.Format("dtan({0})", Child);
        }
    }
}
