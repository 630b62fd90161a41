/*
 * Adds up the numbers produced by a sequence-valued child expression and prints itself as
 * sum(...).
 */
using System.Collections.Generic;
using System.Linq;

namespace Prilavel.RubyMath.Expressions.Functions
{
    public class Sum : UnaryExpression<IEnumerable<double>, double>, IFunction
    {
        private Sum(IExpression<IEnumerable<double>> child) : base(child, New)
        {
        }

        public override double GetResult(IContext context)
        {
            // Unlike average, max and min, an empty sequence is not an error here: LINQ Sum
            // returns 0.
            return Child.GetResult(context).Sum();
        }

        public static Sum New(IExpression<IEnumerable<double>> child)
        {
            return new Sum(child);
        }

        public override string ToString()
        {
            return string.Format("sum({0})", Child);
        }
    }
}
