using System;
using System.Collections.Generic;
using System.Linq;
using Prilavel.RubyMath.Expressions;

namespace Prilavel.RubyMath.Helpers
{
    /// <summary>
    /// The named numbers of the language: a formula reads them by name, and a constant of that
    /// value prints as the name.
    /// </summary>
    public static class MathConstants
    {
        private const double Tolerance = 1e-12;

        private static readonly Dictionary<string, double> Values = new Dictionary<string, double>
        {
            {"pi", Math.PI},
            {"e", Math.E}
        };

        public static string GetName(double value)
        {
            return Values.Where(v => Math.Abs(v.Value - value) < Tolerance).Select(v => v.Key).FirstOrDefault();
        }

        /// <summary>
        /// Null when the name is not a constant.
        /// </summary>
        public static IExpression GetExpression(string name)
        {
            double value;
            return Values.TryGetValue(name, out value) ? Constant<double>.New(value) : null;
        }
    }
}
