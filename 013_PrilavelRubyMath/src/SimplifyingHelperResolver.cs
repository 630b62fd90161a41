/*
 * Resolves helper references to inert placeholders instead of values, so parsed text can be
 * rebuilt and printed without running any helper. A Helper prints as its identifier, and Concat
 * prints it bare rather than inside @(...).
 */
using System;
using Prilavel.RubyMath.Emitters;
using Prilavel.RubyMath.Expressions;

namespace Prilavel.RubyMath
{
    public class SimplifyingHelperResolver : IHelperResolver
    {
        public IExpression Resolve(string helper)
        {
            return new Helper(helper);
        }

        /// <summary>
        /// Prefix and suffix are ignored, and the helper expression is returned unchanged.
        /// </summary>
        public IExpression Resolve(string prefix, string sufix, IExpression<string> helper)
        {
            return (IExpression<string>) helper;
        }

        public class Helper : IExpression
        {
            private readonly string _identifier;

            public Helper(string identifier)
            {
                _identifier = identifier;
            }

            /// <summary>
            /// Placeholders cannot be evaluated, so any attempt throws NotSupportedException.
            /// </summary>
            public object GetResultAsObject(IContext context)
            {
                throw new NotSupportedException();
            }

            public Type ResultType { get { return typeof (object); } }

            /// <summary>
            /// Returns itself without calling modifier.Modify, so modifiers never see or replace a
            /// placeholder.
            /// </summary>
            public IExpression Visit(IExpressionModifier modifier)
            {
                return this;
            }

            public override string ToString()
            {
                return _identifier;
            }

            /// <summary>
            /// Equality and hashing both depend only on the identifier, so two placeholders for the
            /// same helper compare equal.
            /// </summary>
            public override bool Equals(object obj)
            {
                var helper = obj as Helper;
                return helper != null && String.Equals(_identifier, helper._identifier);
            }

            protected bool Equals(Helper other)
            {
                return String.Equals(_identifier, other._identifier);
            }

            public override int GetHashCode()
            {
                return _identifier != null ? _identifier.GetHashCode() : 0;
            }
        }
    }
}
