/*
 * Evaluates a string-valued expression to get source text, then parses that text at evaluation
 * time through RubyMathEngine using the stored helper resolver. For a string result type the text
 * is resolved as a template. For other types it is compiled to T and evaluated. This parsing
 * happens on every GetResult call.
 */
using System;
using Prilavel.RubyMath.Emitters;

namespace Prilavel.RubyMath.Expressions
{
    public class DeepParsingExpression<T> : Expression<T>, ICasteable
    {
        private readonly IExpression<string> _source;
        private readonly IHelperResolver _resolver;
        private readonly string _originalExpression;

        public DeepParsingExpression(IExpression<string> source, IHelperResolver resolver, string originalExpression)
        {
            _source = source;
            _resolver = resolver;
            _originalExpression = originalExpression;
        }

        public override T GetResult(IContext context)
        {
            var data = _source.GetResult(context);
            // Text identical to the text this node was built from is not parsed again. String
            // results get that text back, and other types get default(T).
            if (data == _originalExpression)
            {
                return typeof(T) == typeof(string) ? (T)Convert.ChangeType(_originalExpression, typeof (T)) : default(T);
            }
            return data == null 
                ? default(T) 
                : typeof(T) == typeof(string)
                    ? (T) Convert.ChangeType(Resolve(data, context), typeof (T))
                    : Compile(data, context);
        }

        public override IExpression Visit(IExpressionModifier modifier)
        {
            // When the visited source is no longer string-typed, it replaces this node directly
            // and is not passed to modifier.Modify.
            var visit = _source.Visit(modifier);
            if (visit.ResultType != typeof (string))
                return visit;

            var v = visit == _source 
                ? this 
                : new DeepParsingExpression<T>(Expression.Cast<string>(visit), _resolver, _originalExpression);
            return modifier.Modify(v);
        }

        /// <summary>
        /// Keeps the same source, resolver and original text, and changes only the type the parsed
        /// text is compiled to.
        /// </summary>
        public IExpression<TNew> Cast<TNew>()
        {
            return new DeepParsingExpression<TNew>(_source, _resolver, _originalExpression);
        }

        private string Resolve(string source, IContext context)
        {
            var partial = RubyMathEngine.Resolve(source, _resolver);
            return partial.GetResult(context);
        }

        private T Compile(string source, IContext context)
        {
            var compile = RubyMathEngine.Compile<T>(source, _resolver);
            return compile.GetResult(context);
        }

        public override string ToString()
        {
            return _source.ToString();
        }
    }
}
