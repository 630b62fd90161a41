/*
 * Averages the numbers produced by a sequence-valued child expression and prints itself as
 * average(...).
 */
using System.Collections.Generic;
using System.Linq;

namespace Prilavel.RubyMath.Expressions.Functions
{
    public class Avg : UnaryExpression<IEnumerable<double>, double>, IFunction
    {
        private Avg(IExpression<IEnumerable<double>> child) : base(child, New)
        {
        }

        public override double GetResult(IContext context)
        {
            // LINQ Average throws InvalidOperationException when the child yields an empty
            // sequence.
            return Child.GetResult(context).Average();
        }

        public static Avg New(IExpression<IEnumerable<double>> child)
        {
            return new Avg(child);
        }

        public override string ToString()
        {
            return string.Format("average({0})", Child);
        }
    }
}
