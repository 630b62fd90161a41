using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace SelroLin.Infrastructure.Observers
{
    /// <summary>
    /// Calls a handler with the source when the named property of the source changes. The observer
    /// keeps the source's handlers, so the caller holds it as long as the handlers are wanted.
    /// </summary>
    public class PropertyObserver<TPropertySource> where TPropertySource : INotifyPropertyChanged
    {
        private readonly TPropertySource _source;
        private readonly Dictionary<string, Action<TPropertySource>> _handlers = new Dictionary<string, Action<TPropertySource>>();

        public PropertyObserver(TPropertySource propertySource)
        {
            _source = propertySource ?? throw new ArgumentNullException(nameof(propertySource));
            _source.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != null && _handlers.TryGetValue(e.PropertyName, out var handler))
                {
                    handler(_source);
                }
            };
        }

        /// <summary>
        /// A second handler for the same property replaces the first.
        /// </summary>
        public PropertyObserver<TPropertySource> RegisterHandler(Expression<Func<TPropertySource, object>> expression, Action<TPropertySource> handler)
        {
            _handlers[GetPropertyName(expression.Body)] = handler ?? throw new ArgumentNullException(nameof(handler));
            return this;
        }

        internal static string GetPropertyName(Expression body)
        {
            // Value-typed properties arrive boxed in a Convert node.
            if (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }

            if (body is MemberExpression member)
            {
                return member.Member.Name;
            }

            throw new ArgumentException("The expression must read a property.", nameof(body));
        }
    }
}
