/*
 * Takes the largest number produced by a sequence-valued child expression and prints itself as
 * max(...).
 */
using System.Collections.Generic;
using System.Linq;

namespace Prilavel.RubyMath.Expressions.Functions
{
    public class MaxForEnumerables : UnaryExpression<IEnumerable<double>, double>, IFunction
    {
        private MaxForEnumerables(IExpression<IEnumerable<double>> child) : base(child, New)
        {
        }

        public override double GetResult(IContext context)
        {
            // LINQ Max on an empty sequence of doubles throws InvalidOperationException, so the
            // child must yield at least one value.
            return Child.GetResult(context).Max();
        }

        public static MaxForEnumerables New(IExpression<IEnumerable<double>> child)
        {
            return new MaxForEnumerables(child);
        }

        public override string ToString()
        {
            return string.Format("max({0})", Child);
        }
    }
}
