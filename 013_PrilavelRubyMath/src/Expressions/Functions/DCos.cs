/*
 * Computes the cosine of an angle given in degrees, and its factory folds constant arguments into
 * numbers when a node is created.
 */
using Prilavel.RubyMath.Expressions.Functions;

namespace Prilavel.RubyMath.Expressions.Functions
{
    public class DCos : UnaryExpression<double, double>, IFunction
    {
        private DCos(IExpression<double> child) : base(child, New)
        {
        }

        public override double GetResult(IContext context)
        {
            return System.Math.Cos(Child.GetResult(context) * System.Math.PI / 180);
        }

        public static IExpression<double> New(IExpression<double> arg)
        {
            return New(arg, false);
        }

        /// <summary>
        /// A constant whose result IsInteger or IsPi accepts is always returned as a constant:
        /// dcos(90) gives about 6e-17, which truncates to the cached 0. dcos(60) gives
        /// 0.5000000000000001, which stays folded, or stays as a dcos node when simplifying is
        /// true.
        /// </summary>
        public static IExpression<double> New(IExpression<double> arg, bool simplifying)
        {
            IExpression<double> ret = null;
            var cons = arg as Constant<double>;
            if (cons != null)
            {
                ret = Constant<double>.New(System.Math.Cos(arg.GetResult(null) * System.Math.PI / 180));
                if (Constant.IsInteger(ret) || Constant.IsPi(ret))
                    return ret;
            }
                    
            return arg is Constant<double> && !simplifying ? ret : new DCos(arg);
        }

        public override string ToString()
        {
            return string.Format("dcos({0})", Child);
        }
    }
}
