using System;
using System.Collections.Generic;
using System.Linq;
using Prilavel.RubyMath.Expressions;
using Prilavel.RubyMath.Expressions.Context;
using Prilavel.RubyMath.Expressions.Converters;
using Prilavel.RubyMath.Expressions.Functions;
using Prilavel.RubyMath.Expressions.Logical;

namespace Prilavel.RubyMath.Emitters
{
    /// <summary>
    /// Builds the node of a function call from the operands on the stack, and keeps the methods
    /// that "def" defines: a call of one is inlined, its body taking the call's arguments in
    /// place of the parameters. Names are matched without regard to case.
    /// </summary>
    internal class MethodParser
    {
        private readonly ExpressionStack _stack;
        private readonly bool _simplifying;
        private readonly Dictionary<string, Def> _methods = new Dictionary<string, Def>(StringComparer.InvariantCultureIgnoreCase);

        public MethodParser(ExpressionStack stack, bool simplifying)
        {
            _stack = stack;
            _simplifying = simplifying;
        }

        public void Parse(string name, int paramCount)
        {
            var args = new IExpression[paramCount];
            for (var i = paramCount - 1; i >= 0; i--) args[i] = _stack.Pop();

            Def def;
            var expression = _methods.TryGetValue(name, out def) ? Inline(def, args) : Create(name.ToLowerInvariant(), args);
            if (expression == null)
                throw new NotSupportedException(string.Format("Method '{0}' with {1} parameters is not supported.", name, paramCount));
            _stack.Push(expression);
        }

        /// <summary>
        /// Expects, from the bottom up: the name, the arguments, the result type and the body's
        /// statements, which are folded into one first.
        /// </summary>
        public void DefineMethod()
        {
            _stack.Compress();
            var body = _stack.Pop();
            var resultType = ((Constant<Type>) _stack.Pop()).GetResult(null);
            var arguments = new List<IExpression>();
            while (_stack.Peek() is Argument) arguments.Insert(0, _stack.Pop());
            var name = ((Constant<string>) _stack.Pop()).GetResult(null);

            var types = arguments.Select(a => a.GetType().GetGenericArguments()[0]).Concat(new[] {resultType}).ToArray();
            var parameters = new object[] {name}.Concat(arguments).Concat(new object[] {Expression.CastTo(resultType, body)}).ToArray();
            _methods[name] = (Def) Activator.CreateInstance(Def.GetType(types.Length).MakeGenericType(types), parameters);
        }

        private static IExpression Inline(Def def, IExpression[] args)
        {
            var types = def.GetType().GetGenericArguments();
            if (types.Length - 1 != args.Length) return null;
            for (var i = 0; i < args.Length; i++) args[i] = Expression.CastTo(types[i], args[i]);

            return def.Body.Visit(e =>
            {
                var get = e as IGet;
                var index = get == null ? -1 : def.IndexOfArgument(get.Identifier);
                if (index < 0) return e;
                // A read of the parameter as object boxes the argument, which keeps the value of its declared type.
                return e.ResultType == typeof (object) && !(args[index] is IExpression<object>) ? new ObjectEnvelope(args[index]) : Expression.CastTo(e.ResultType, args[index]);
            });
        }

        private IExpression Create(string name, IExpression[] args)
        {
            if (args.Length == 1)
            {
                var function = Function(name);
                if (function != null) return function(Expression.Cast<double>(args[0]));
                var listFunction = ListFunction(name);
                if (listFunction != null) return listFunction(Expression.Cast<IEnumerable<double>>(args[0]));
            }
            if (args.Length == 2)
            {
                var function = BinaryFunction(name);
                if (function != null) return function(Expression.Cast<double>(args[0]), Expression.Cast<double>(args[1]));
                switch (name)
                {
                    case "concat":
                        return Concat.New(args[0], args[1], false);
                    case "assert":
                        return new Assertion(Expression.Cast<bool>(args[0]), Expression.Cast<string>(args[1]));
                    case "in":
                        return In.New(args[0], args[1]);
                }
            }
            return null;
        }

        /// <summary>
        /// When simplifying, the trigonometric functions keep their call unless the result is a
        /// round or named number, and fold with their inverses and with dtr.
        /// </summary>
        private Func<IExpression<double>, IExpression<double>> Function(string name)
        {
            switch (name)
            {
                case "abs": return Abs.New;
                case "ceil": return Ceiling.New;
                case "floor": return Floor.New;
                case "exp": return Exp.New;
                case "log": return Log.New;
                case "dtr": return Dtr.New;
                case "rtd": return Rtd.New;
                case "sin": return _simplifying ? SimplifiedSin.New : (Func<IExpression<double>, IExpression<double>>) Sin.New;
                case "cos": return _simplifying ? SimplifiedCos.New : (Func<IExpression<double>, IExpression<double>>) Cos.New;
                case "tan": return _simplifying ? SimplifiedTan.New : (Func<IExpression<double>, IExpression<double>>) Tan.New;
                case "asin": return _simplifying ? SimplifiedAsin.New : (Func<IExpression<double>, IExpression<double>>) Asin.New;
                case "acos": return _simplifying ? SimplifiedAcos.New : (Func<IExpression<double>, IExpression<double>>) Acos.New;
                case "atan": return _simplifying ? SimplifiedAtan.New : (Func<IExpression<double>, IExpression<double>>) Atan.New;
                case "dsin": return a => DSin.New(a, _simplifying);
                case "dcos": return a => DCos.New(a, _simplifying);
                case "dtan": return a => DTan.New(a, _simplifying);
                case "dasin": return a => DAsin.New(a, _simplifying);
                case "dacos": return a => DAcos.New(a, _simplifying);
                case "datan": return a => DAtan.New(a, _simplifying);
                default: return null;
            }
        }

        private static Func<IExpression<IEnumerable<double>>, IExpression<double>> ListFunction(string name)
        {
            switch (name)
            {
                case "sum": return Sum.New;
                case "average": return Avg.New;
                case "min": return MinForEnumerables.New;
                case "max": return MaxForEnumerables.New;
                default: return null;
            }
        }

        private static Func<IExpression<double>, IExpression<double>, IExpression<double>> BinaryFunction(string name)
        {
            switch (name)
            {
                case "min": return Min.New;
                case "max": return Max.New;
                case "atan2": return Atan2.New;
                case "hypotenuse": return Hypotenuse.New;
                default: return null;
            }
        }
    }
}
