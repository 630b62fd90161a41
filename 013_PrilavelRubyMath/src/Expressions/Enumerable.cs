/*
 * Holds a fixed list of typed element expressions and evaluates them as a sequence. It exposes the
 * elements both typed and untyped through IEnumerableExpression.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Prilavel.RubyMath.Expressions
{
    public class Enumerable<T> : Expression<IEnumerable<T>>, IEnumerableExpression
    {
        private readonly List<IExpression<T>> _elements;

        public Enumerable(IEnumerable<IExpression<T>> elements)
        {
            _elements = elements.ToList();
        }

        /// <summary>
        /// The Select is deferred: elements are evaluated against context only when the caller
        /// enumerates the result, and again on each later enumeration.
        /// </summary>
        public override IEnumerable<T> GetResult(IContext context)
        {
            return _elements.Select(item => item.GetResult(context));
        }

        public IEnumerable<IExpression<T>> Source
        {
            get { return _elements; }
        }

        IEnumerable<IExpression> IEnumerableExpression.Elements
        {
            get { return _elements; }
        }

        public override string ToString()
        {
            return string.Format("[{0}]", string.Join(", ", _elements));
        }
    }
}
