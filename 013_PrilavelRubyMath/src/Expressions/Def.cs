/*
 * Describes named function definitions with zero to five typed arguments and a body. Each generic
 * level adds one argument and chains IndexOfArgument to its base, so a lookup checks the last
 * argument first and then falls back toward the root, which answers -1. A definition cannot be
 * evaluated: GetResult throws, and Visit passes the node to the modifier without visiting the body
 * or the arguments.
 */
using System;

namespace Prilavel.RubyMath.Expressions
{
    public abstract class Def
    {
        protected Def(IExpression body)
        {
            Body = body;
        }

        /// <summary>
        /// Root of the argument lookup chain: a name that no level matches ends here as -1.
        /// </summary>
        public virtual int IndexOfArgument(string argumentName)
        {
            return -1;
        } 

        public IExpression Body { get; private set; }

        /// <summary>
        /// The count includes the result type, so 1 maps to Def&lt;TResult&gt; with no arguments
        /// and 6 maps to the five-argument form. Any other count throws NotSupportedException.
        /// Example: a two-argument definition needs GetType(3).
        /// </summary>
        public static Type GetType(int typeParamsCount)
        {
            switch (typeParamsCount)
            {
                case 1:
                    return typeof (Def<>);
                case 2:
                    return typeof (Def<,>);
                case 3:
                    return typeof (Def<,,>);
                case 4:
                    return typeof (Def<,,,>);
                case 5:
                    return typeof (Def<,,,,>);
                case 6:
                    return typeof (Def<,,,,,>);
                default:
                    throw new NotSupportedException();
            }
        }
    }

    public class Def<TResult> : Def , IExpression<TResult>
    {
        public Def(string defName, IExpression<TResult> body) : base(body)
        {
            DefName = defName;
        }

        public string DefName { get; private set; }
        /// <summary>
        /// Throws NotSupportedException because a definition node has no value of its own.
        /// </summary>
        public TResult GetResult(IContext context)
        {
            throw new NotSupportedException();
        }

        public object GetResultAsObject(IContext context)
        {
            throw new NotSupportedException();
        }

        public Type ResultType { get { return typeof (TResult); } }
        /// <summary>
        /// Passes only this node to modifier.Modify, without visiting the body or the arguments.
        /// The subclass overrides only call this method and add nothing.
        /// </summary>
        public virtual IExpression Visit(IExpressionModifier modifier)
        {
            return modifier.Modify(this);
        }
    }

    public class Def<T1, TResult> : Def<TResult>
    {
        public Def(string defName, Argument<T1> arg1, IExpression<TResult> body) : base(defName, body)
        {
            Arg1 = arg1;
        }

        public Argument<T1> Arg1 { get; private set; }

        /// <summary>
        /// The name check uses string ==, which is ordinal, so argument names are case-sensitive.
        /// </summary>
        public override int IndexOfArgument(string argumentName)
        {
            return argumentName == Arg1.Name
                ? 0
                : base.IndexOfArgument(argumentName);
        } 

        public override IExpression Visit(IExpressionModifier modifier)
        {
            return base.Visit(modifier);
        }
    }

    public class Def<T1, T2, TResult> : Def<T1, TResult>
    {
        public Def(string defName, Argument<T1> arg1, Argument<T2> arg2, IExpression<TResult> body) : base(defName, arg1, body)
        {
            Arg2 = arg2;
        }

        public Argument<T2> Arg2 { get; private set; }

        /// <summary>
        /// With arguments named a and b, IndexOfArgument("b") returns 1 here. "a" falls through to
        /// the Arg1 check and returns 0, and "c" reaches the root and returns -1. If two arguments
        /// share a name, the higher index wins.
        /// </summary>
        public override int IndexOfArgument(string argumentName)
        {
            return argumentName == Arg2.Name
                ? 1
                : base.IndexOfArgument(argumentName);
        } 

        public override IExpression Visit(IExpressionModifier modifier)
        {
            return base.Visit(modifier);
        }
    }

    public class Def<T1, T2, T3, TResult> : Def<T1, T2, TResult>
    {
        public Def(string defName, Argument<T1> arg1, Argument<T2> arg2, Argument<T3> arg3, IExpression<TResult> body) : base(defName, arg1, arg2, body)
        {
            Arg3 = arg3;
        }

        public Argument<T3> Arg3 { get; private set; }

        public override int IndexOfArgument(string argumentName)
        {
            // Same pattern one level up: Arg3 answers 2 before the lookup defers to the
            // two-argument checks.
            return argumentName == Arg3.Name
                ? 2
                : base.IndexOfArgument(argumentName);
        } 

        public override IExpression Visit(IExpressionModifier modifier)
        {
            return base.Visit(modifier);
        }
    }

    public class Def<T1, T2, T3, T4, TResult> : Def<T1, T2, T3, TResult>
    {
        public Def(string defName, Argument<T1> arg1, Argument<T2> arg2, Argument<T3> arg3, Argument<T4> arg4, IExpression<TResult> body) : base(defName, arg1, arg2, arg3, body)
        {
            Arg4 = arg4;
        }

        public Argument<T4> Arg4 { get; private set; }

        public override int IndexOfArgument(string argumentName)
        {
            // Arg4 answers 3 before the lookup falls back to the three-argument checks.
            return argumentName == Arg4.Name
                ? 3
                : base.IndexOfArgument(argumentName);
        } 

        public override IExpression Visit(IExpressionModifier modifier)
        {
            return base.Visit(modifier);
        }
    }

    public class Def<T1, T2, T3, T4, T5, TResult> : Def<T1, T2, T3, T4, TResult>
    {
        public Def(string defName, Argument<T1> arg1, Argument<T2> arg2, Argument<T3> arg3, Argument<T4> arg4, Argument<T5> arg5, IExpression<TResult> body) : base(defName, arg1, arg2, arg3, arg4, body)
        {
            Arg5 = arg5;
        }

        public Argument<T5> Arg5 { get; private set; }

        public override int IndexOfArgument(string argumentName)
        {
            // Arg5 answers 4 before the lookup falls back to the four-argument checks.
            return argumentName == Arg5.Name
                ? 4
                : base.IndexOfArgument(argumentName);
        } 

        public override IExpression Visit(IExpressionModifier modifier)
        {
            return base.Visit(modifier);
        }
    }
}
