using System;
using System.Collections;
using System.Collections.Generic;
using Prilavel.RubyMath.Expressions.Converters;

namespace Prilavel.RubyMath.Expressions
{
    public abstract class Expression : IExpression
    {
        public abstract object GetResultAsObject(IContext context);

        public abstract Type ResultType { get; }

        /// <summary>
        /// A node without children only hands itself to the modifier.
        /// </summary>
        public virtual IExpression Visit(IExpressionModifier modifier)
        {
            return modifier.Modify(this);
        }

        /// <summary>
        /// Retypes an expression: a node already of the type is kept, a casteable node retypes
        /// itself, a list casts each element, and any other goes through the converter of the
        /// type. Null stays null.
        /// </summary>
        public static IExpression<T> Cast<T>(IExpression source)
        {
            if (source == null || source is IExpression<T>) return (IExpression<T>) source;
            if (source is ICasteable) return ((ICasteable) source).Cast<T>();
            if (typeof (T) == typeof (double)) return (IExpression<T>) ToDouble.New(source);
            if (typeof (T) == typeof (int)) return (IExpression<T>) ToInt.New(source);
            if (typeof (T) == typeof (bool)) return (IExpression<T>) ToBool.New(source);
            if (typeof (T) == typeof (string)) return (IExpression<T>) ToLiteralString.New(source);
            if (typeof (T) == typeof (object)) return (IExpression<T>) new ObjectEnvelope(source);
            var list = source as IEnumerableExpression;
            if (list != null && typeof (T).IsGenericType && typeof (T).GetGenericTypeDefinition() == typeof (IEnumerable<>))
            {
                var elementType = typeof (T).GetGenericArguments()[0];
                var elements = (IList) Activator.CreateInstance(typeof (List<>).MakeGenericType(typeof (IExpression<>).MakeGenericType(elementType)));
                foreach (var element in list.Elements) elements.Add(CastTo(elementType, element));
                return (IExpression<T>) Activator.CreateInstance(typeof (Enumerable<>).MakeGenericType(elementType), elements);
            }
            throw new InvalidCastException(string.Format("'{0}' cannot be used as {1}.", source, typeof (T).Name));
        }

        public static IExpression CastTo(Type type, IExpression source)
        {
            return (IExpression) typeof (Expression).GetMethod("Cast").MakeGenericMethod(type).Invoke(null, new object[] {source});
        }
    }

    public abstract class Expression<T> : Expression, IExpression<T>
    {
        public abstract T GetResult(IContext context);

        public override object GetResultAsObject(IContext context)
        {
            return GetResult(context);
        }

        public override Type ResultType
        {
            get { return typeof (T); }
        }
    }
}
