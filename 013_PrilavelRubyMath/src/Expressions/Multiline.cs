/*
 * Evaluates a sequence of expressions in order and yields the value of the last one. The earlier
 * expressions are run only for their side effects, and their values are discarded.
 */
using System;
using System.Linq;

namespace Prilavel.RubyMath.Expressions
{
    public class Multiline<T> : IExpression<T>, ICasteable
    {
        private readonly IExpression[] _expressions;
        public Multiline(IExpression[] expressions)
        {
            _expressions = expressions;
        }

        public T GetResult(IContext context)
        {
            // The last element must implement IExpression<T>, otherwise the cast throws
            // InvalidCastException. An empty array fails when indexing at -1.
            for (var i = 0; i < _expressions.Length - 1; ++i)
            {
                _expressions[i].GetResultAsObject(context);
            }
            return ((IExpression<T>) _expressions[_expressions.Length - 1]).GetResult(context);
        }

        public object GetResultAsObject(IContext context)
        {
            return GetResult(context);
        }

        public Type ResultType { get { return typeof (T); } }

        /// <summary>
        /// Only the last expression is cast to the new type, because it alone supplies the result.
        /// </summary>
        public IExpression<TNew> Cast<TNew>()
        {
            var last = _expressions.Last();
            var withoutLast = _expressions.Take(_expressions.Length - 1).Union(new IExpression<TNew>[] { Expression.Cast<TNew>(last) });
            return new Multiline<TNew>(withoutLast.ToArray());
        }

        public IExpression Visit(IExpressionModifier modifier)
        {
            // Every line is visited, and the modifier then receives either a rebuilt Multiline
            // holding the visited lines or this node.
            var newExpressions = _expressions.Select(e => e.Visit(modifier)).ToArray();
            var theyAreDifferents = !_expressions.SelectMany(left => newExpressions, (left, right) => left == right).Aggregate((l, r) => l && r);
            return modifier.Modify(theyAreDifferents ? new Multiline<T>(newExpressions) : this);
        }

        public override string ToString()
        {
            return String.Join("; ", _expressions.AsEnumerable());
        }
    }
}
