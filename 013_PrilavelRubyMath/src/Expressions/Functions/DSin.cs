/*
 * Computes the sine of an angle given in degrees, and its factory folds constant arguments into
 * numbers when a node is created.
 */
using Prilavel.RubyMath.Expressions.Functions;

namespace Prilavel.RubyMath.Expressions.Functions
{
    public class DSin : UnaryExpression<double, double>, IFunction
    {
        private DSin(IExpression<double> child) : base(child, New)
        {
        }

        public override double GetResult(IContext context)
        {
            return System.Math.Sin(Child.GetResult(context) * System.Math.PI / 180);
        }

        public static IExpression<double> New(IExpression<double> arg)
        {
            return New(arg, false);
        }

        /// <summary>
        /// A constant whose result IsInteger or IsPi accepts is always returned as a constant, so
        /// dsin(90) becomes the cached 1. dsin(30) gives 0.49999999999999994, which stays folded,
        /// or stays as a dsin node when simplifying is true.
        /// </summary>
        public static IExpression<double> New(IExpression<double> arg, bool simplifying)
        {
            IExpression<double> ret = null;
            var cons = arg as Constant<double>;
            if (cons != null)
            {
                ret = Constant<double>.New(System.Math.Sin(arg.GetResult(null) * System.Math.PI / 180));
                if (Constant.IsInteger(ret) || Constant.IsPi(ret))
                    return ret;
            }
                    
            return arg is Constant<double> && !simplifying ? ret : new DSin(arg);
        }

        public override string ToString()
        {
            return string.Format("dsin({0})", Child);
        }
    }
}
