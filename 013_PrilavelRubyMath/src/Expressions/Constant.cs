/*
 * Represents literal values in expression trees and shares instances of whole numbers through a
 * lazily filled cache. Constant<T>.New sends integral doubles to Constants.GetFromIntegersCache.
 * The cache creates its entries with useCache false, so creating an entry does not loop back into
 * the cache. The non-generic Constant base offers static tests that inspect a node only when it is
 * a constant of the expected type and answer false otherwise.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Prilavel.RubyMath.Helpers;

namespace Prilavel.RubyMath.Expressions
{
    public static class Constants
    {
        private const int CacheSize = 4000;

        public static IExpression<double> MinusOne { get { return GetFromIntegersCache(-1);} }
        public static IExpression<double> One { get { return GetFromIntegersCache(1);} }
        public static IExpression<double> Two { get { return GetFromIntegersCache(2);} }
        public static IExpression<double> Zero { get { return GetFromIntegersCache(0);} }
        public static IExpression<double> RtdFactor { get { return rtdFactor; } }
        public static IExpression<double> DtrFactor { get { return dtrFactor; } }

        /// <summary>
        /// Minus one has its own slot. Values 0 to 3999 are created on first request and reused
        /// after that. Other negatives and values from 4000 up get a new instance on each call.
        /// </summary>
        public static IExpression<double> GetFromIntegersCache(int number)
        {
            if (number == -1)
                return minusOne ?? (minusOne = Constant<double>.New(-1, false));
            if (number >= CacheSize || number < 0)
                return Constant<double>.New(number, false);

            return IntegersCache[number] ?? (IntegersCache[number] = Constant<double>.New(number, false));
        }

        private static IExpression<double>[] IntegersCache = new IExpression<double>[CacheSize];
        private static IExpression<double> minusOne;
        private static readonly IExpression<double> rtdFactor = Constant<double>.New(180 / Math.PI, false);
        private static readonly IExpression<double> dtrFactor = Constant<double>.New(Math.PI / 180, false);
    }
    public abstract class Constant : Expression
    {
        private const double EpsilonForDoubleComparison = 0.0001;

        /// <summary>
        /// An int type argument is converted and served from the integer cache as a double
        /// constant, so New(5) yields the same node as Constants.GetFromIntegersCache(5).
        /// </summary>
        public static IExpression New<T>(T rawValue) 
        {
            if (typeof (T) == typeof(int))
            {
                var i = Convert.ToInt32(rawValue);
                return Constants.GetFromIntegersCache(i);
            }
            return Constant<T>.New(rawValue);
        }

        public static bool IsNegativeNumber(IExpression source)
        {
            var constant = source as Constant<double>;
            return constant != null && constant.GetResult(null) < 0;
        }

        public static bool IsInteger(IExpression source)
        {
            var constant = source as Constant<double>;
            if (constant == null)
                return false;

            var value = constant.GetResult(null);
            return IsInteger(value);
        }

        /// <summary>
        /// The cast truncates toward zero, so 3.00005 counts as an integer (3.00005 - 3 &lt;
        /// 0.0001) and 2.5 does not.
        /// </summary>
        public static bool IsInteger(double value)
        {
            var intValue = (int)value;
            return Math.Abs(value - intValue) < EpsilonForDoubleComparison;
        }

        /// <summary>
        /// Matches only when source is exactly a Constant&lt;T&gt; for the same T, so a
        /// Constant&lt;double&gt; never matches an int value here.
        /// </summary>
        public static bool ValueEquals<T>(IExpression source, T value)
        {
            var constant = source as Constant<T>;
            return constant != null && constant.RawValue.Equals(value);
        }

        public static bool IsPi(IExpression source)
        {
            var constant = source as Constant<double>;
            if (constant == null)
                return false;

            // This is a closed range test, not an equality check, so any rounded value from 3.14
            // up to 3.1419 counts as pi.
            return constant.GetResult(null) >= 3.14 && constant.GetResult(null) <= 3.1419;
        }
    }

    public class Constant<T> : Constant, IExpression<T>
    {
        private readonly T _result;

        private Constant(T value)
        {
            _result = value;
        }

        public T GetResult(IContext context)
        {
            return RawValue;
        }

        public override Type ResultType { get { return typeof (T); } }
        public override object GetResultAsObject(IContext context)
        {
            return GetResult(context);
        }

        public T RawValue { get { return _result; } }

        /// <summary>
        /// Doubles print as a named math constant when MathConstants knows the value, and otherwise
        /// in invariant culture (2.5, never 2,5). Strings are wrapped in single quotes.
        /// </summary>
        public override string ToString()
        {
            return (typeof (T) == typeof(double)) 
                ? (MathConstants.GetName(((Constant<double>)(object)this).RawValue) ?? Convert.ToString(RawValue, CultureInfo.InvariantCulture))
                : (typeof(T) == typeof (string))
                    ? "'" + RawValue + "'"
                    : RawValue.ToString();
        }

        public static IExpression<T> New(T rawValue)
        {
            return New(rawValue, true);
        }

        /// <summary>
        /// With caching on, a double that IsInteger accepts is replaced by the cached constant for
        /// its truncated value, so New(4.00002) returns the shared 4. Cache-filling calls pass
        /// false to avoid recursing into GetFromIntegersCache.
        /// </summary>
        public static IExpression<T> New(T rawValue, bool useCache)
        {
            if (typeof(T) == typeof(double) && useCache)
            {
                var dbl = Convert.ToDouble(rawValue);
                if (IsInteger(dbl))
                {
                    return (IExpression<T>)Constants.GetFromIntegersCache((int)dbl);
                }
            }
            return new Constant<T>(rawValue);
        }

        public override bool Equals(object obj)
        {
            var c = obj as Constant<T>;
            return c != null && RawValue.Equals(c.RawValue);
        }
    }
}
