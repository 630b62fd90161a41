/*
 * Helpers over lists of key/value string tuples used as query parameters. They join the tuples
 * into a query string, add default scope and UI culture entries when those keys are absent, and
 * look up a value by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zentato.AuthorizationClient.Infrastructure
{
    public static class TupleExtensions
    {
        #region Fields

        private const Char QueryValueSeparator = '=';

        private const String DefaultScopeDefinitionKey = "scope";
        private const String DefaultScopeDefinitionValue = "openid+offline_access+profile";
        private const String DefaultUICultureKey = "uic";
        private const String DefaultUICultureValue = "pt-BR";

        #endregion Fields

        #region Public Methods

        public static String ToQueryString(this IList<Tuple<String, String>> that)
        {
            if (that == null || !that.Any())
                return String.Empty;

            // Values are joined without URL encoding, so [(a,1),(b,2)] becomes "a=1&b=2" and the
            // plus signs in the default scope reach the query as written.
            return String.Join("&",
                    that
                    .Select(t => t.Item1 + QueryValueSeparator + t.Item2));
        }

        public static IList<Tuple<String, String>> ToFlowParametersTuple(this IList<Tuple<String, String>> that)
        {
            // A null or empty list gets a new list holding the two defaults. Otherwise the
            // caller's own list is changed and returned, so a fixed-size list such as an array
            // throws NotSupportedException on Add.
            if (that == null || !that.Any())
                return new List<Tuple<String, String>>()
                {
                    Tuple.Create(DefaultScopeDefinitionKey, DefaultScopeDefinitionValue),
                    Tuple.Create(DefaultUICultureKey, DefaultUICultureValue)
                };

            // Keys are compared case-sensitively here, unlike in GetValue, so an existing "Scope"
            // entry still gets a default "scope" added.
            if (!that.Any(t => t.Item1.Equals(TupleExtensions.DefaultScopeDefinitionKey)))
                that.Add(Tuple.Create(TupleExtensions.DefaultScopeDefinitionKey, TupleExtensions.DefaultScopeDefinitionValue));

            if (!that.Any(t => t.Item1.Equals(DefaultUICultureKey)))
                that.Add(Tuple.Create(TupleExtensions.DefaultUICultureKey, DefaultUICultureValue));

            return that;
        }

        public static String GetValue(this IList<Tuple<String, String>> that, String key)
        {
            // Matching ignores case; it returns the first match's value, or null when no key
            // matches.
            return that.FirstOrDefault(t => t.Item1.Equals(key, StringComparison.InvariantCultureIgnoreCase))?.Item2;
        }

        #endregion Public Methods
    }
}
