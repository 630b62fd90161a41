/*
 * Takes the smallest number produced by a sequence-valued child expression and prints itself as
 * min(...).
 */
using System.Collections.Generic;
using System.Linq;

namespace Prilavel.RubyMath.Expressions.Functions
{
    public class MinForEnumerables : UnaryExpression<IEnumerable<double>, double>, IFunction
    {
        private MinForEnumerables(IExpression<IEnumerable<double>> child) : base(child, New)
        {
        }

        public override double GetResult(IContext context)
        {
            // LINQ Min on an empty sequence of doubles throws InvalidOperationException, so the
            // child must yield at least one value.
            return Child.GetResult(context).Min();
        }

        public static MinForEnumerables New(IExpression<IEnumerable<double>> child)
        {
            return new MinForEnumerables(child);
        }

        public override string ToString()
        {
            return string.Format("min({0})", Child);
        }
    }
}
