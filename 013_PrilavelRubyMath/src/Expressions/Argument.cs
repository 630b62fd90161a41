/*
 * Argument<T> is a typed placeholder that carries only a name. Evaluating it, reading its result
 * type or visiting it throws InvalidOperationException, and ToString returns the name.
 * Argument.New closes Argument<T> over a Type known only at run time, using reflection.
 */
using System;

namespace Prilavel.RubyMath.Expressions
{
    public class Argument<T> : Argument, IExpression<T>
    {
        public Argument(string argumentName)
        {
            Name = argumentName;
        }

        public string Name { get; private set; }

        public T GetResult(IContext context)
        {
            throw new InvalidOperationException();
        }

        public object GetResultAsObject(IContext context)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Even the result type throws, so any code that reads ResultType cannot accept an argument
        /// node.
        /// </summary>
        public System.Type ResultType
        {
            get { throw new InvalidOperationException(); }
        }

        public IExpression Visit(IExpressionModifier modifier)
        {
            throw new InvalidOperationException();
        }

        public override string ToString()
        {
            return Name;
        }
    }


    public abstract class Argument
    {
        /// <summary>
        /// For example, typeof(double) and "x" yield an Argument&lt;double&gt; named "x".
        /// </summary>
        public static IExpression New(System.Type type, string argumentName)
        {
            var argumentType = typeof (Prilavel.RubyMath.Expressions.Argument<>);
            var typeParams = new[] { type };
            var constructedType = argumentType.MakeGenericType(typeParams);
            return (IExpression) System.Activator.CreateInstance(constructedType, argumentName);
        }
    }
}
