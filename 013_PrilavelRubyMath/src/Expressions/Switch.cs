using System;
using System.Linq;

namespace Prilavel.RubyMath.Expressions
{
    public interface ISwitch
    {
        IExpression Switch { get; }
        IExpression[] Cases { get; }
        IExpression[] Results { get; }
        IExpression Default { get; }
    }

    public static class Switch
    {
        /// <summary>
        /// Builds Switch&lt;T&gt; for the results' type; the ternary rewrites call it with
        /// results and default already of that type.
        /// </summary>
        public static IExpression New(IExpression value, IExpression[] cases, IExpression[] results, IExpression @default)
        {
            var type = typeof (Switch<>).MakeGenericType(results[0].ResultType);
            return (IExpression) Activator.CreateInstance(type, value, cases, results, @default);
        }
    }

    /// <summary>
    /// Gives the result of the first case equal to the value, else the default (default(T) when
    /// there is none).
    /// </summary>
    public class Switch<T> : Expression<T>, ISwitch
    {
        private readonly IExpression _value;

        public Switch(IExpression value, IExpression[] cases, IExpression[] results, IExpression @default)
        {
            _value = value;
            Cases = cases;
            Results = results;
            Default = @default;
        }

        IExpression ISwitch.Switch { get { return _value; } }
        public IExpression[] Cases { get; private set; }
        public IExpression[] Results { get; private set; }
        public IExpression Default { get; private set; }

        public override T GetResult(IContext context)
        {
            var value = _value.GetResultAsObject(context);
            for (var i = 0; i < Cases.Length; i++)
                if (Equals(value, Cases[i].GetResultAsObject(context)))
                    return ((IExpression<T>) Results[i]).GetResult(context);
            return Default == null ? default(T) : ((IExpression<T>) Default).GetResult(context);
        }

        /// <summary>
        /// Printed as the chain of ternaries it stands for.
        /// </summary>
        public override string ToString()
        {
            return string.Concat(Cases.Select((c, i) => string.Format("{0}=={1} ? {2} : ", _value.ToStringAsElement(), c.ToStringAsElement(), Results[i]))) + Default;
        }
    }
}
