using System;
using System.Collections.Generic;

namespace Prilavel.RubyMath.Expressions
{
    /// <summary>
    /// A node of the expression tree: evaluated against a context, typed by ResultType, and
    /// rebuilt by a modifier through Visit.
    /// </summary>
    public interface IExpression
    {
        object GetResultAsObject(IContext context);
        Type ResultType { get; }
        IExpression Visit(IExpressionModifier modifier);
    }

    public interface IExpression<T> : IExpression
    {
        T GetResult(IContext context);
    }

    /// <summary>
    /// Called by Visit on every node, children first; the node it returns takes the place of the
    /// source.
    /// </summary>
    public interface IExpressionModifier
    {
        IExpression Modify(IExpression source);
    }

    /// <summary>
    /// Marks the nodes that print as a function call.
    /// </summary>
    public interface IFunction
    {
    }

    /// <summary>
    /// A node that knows how to retype itself, instead of being wrapped in a converter.
    /// </summary>
    public interface ICasteable
    {
        IExpression<TNew> Cast<TNew>();
    }

    public interface IEnumerableExpression
    {
        IEnumerable<IExpression> Elements { get; }
    }

    /// <summary>
    /// The variables a formula reads and writes; GetService hands out the host's services.
    /// </summary>
    public interface IContext : IServiceProvider
    {
        T Get<T>(string identifier);
        void Set<T>(string identifier, T value);
    }
}
