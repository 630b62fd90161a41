using Prilavel.RubyMath.Expressions.Arithmetic;
using Prilavel.RubyMath.Expressions.Functions;
using Prilavel.RubyMath.Expressions.Logical;
using System;
using System.Linq;
using System.Reflection;

namespace Prilavel.RubyMath.Expressions {

    internal static class Ternary {
        /// <summary>
        /// Creates a new expression using the casts to find the maximum cast-ability.
        /// </summary>
        /// <returns>Returns <see cref="Ternary.New{TResultType}(IExpression{bool}, IExpression, IExpression)"/>.</returns>
        public static IExpression New(IExpression<bool> condition, IExpression btrue, IExpression bfalse) {
			// Branches of the same type keep that type with no cast.
			if (btrue.ResultType == bfalse.ResultType) {
				return New(condition, btrue, bfalse, btrue.ResultType);
			}
		    // An object branch gives way to the more specific type of the other branch; otherwise
		    // the true branch decides the type.
		    return New(condition, btrue, bfalse, btrue.ResultType == typeof(object) ? bfalse.ResultType : btrue.ResultType);
        }

        /// <summary>
        /// Creates a new expression enforceing the <paramref name="resultType"/>.
        /// </summary>
        /// <returns>Returns <see cref="Ternary{TResultType}.New"/> using reflection.</returns>
        public static IExpression New(IExpression<bool> condition, IExpression btrue, IExpression bfalse, Type resultType) {
            // The result type is known only at run time, so the generic New is closed by
            // reflection and both branches are cast to that type first.
            var baseType = typeof(Ternary<>);
            var closedType = baseType.MakeGenericType(resultType);
            var methodInfo = closedType.GetMethod("New");
            var methodInfoClosed = methodInfo.MakeGenericMethod(resultType);

            var result = (IExpression)methodInfoClosed.Invoke(null, new object[] { condition, Expression.CastTo(resultType, btrue), Expression.CastTo(resultType, bfalse) });
            return result;
        }

        /// <summary>
        /// This is just a call to <see cref="Ternary{TResultType}.New{TNew}(IExpression{bool}, IExpression{TNew}, IExpression{TNew})"/> as an available overload to simply code within this project.
        /// </summary>
        /// <typeparam name="TResultType">The type of returned value/-reference.</typeparam>
        /// <returns>Returns <see cref="Ternary{TResultType}.New{TNew}(IExpression{bool}, IExpression{TNew}, IExpression{TNew})"/>.</returns>
        public static IExpression<TResultType> New<TResultType>(IExpression<bool> condition, IExpression btrue, IExpression bfalse) {
            return Prilavel.RubyMath.Expressions.Ternary<TResultType>.New(condition, btrue.Cast<TResultType>(), bfalse.Cast<TResultType>());
        }
    }


    public class Ternary<T> : Expression<T>, ICasteable {
        private readonly IExpression<bool> _condition;
        private readonly IExpression<T> _iftrue;

        public Ternary(IExpression<bool> condition, IExpression<T> iftrue, IExpression<T> iffalse) {
            _condition = condition;
            _iftrue = iftrue;
            IfFalse = iffalse;
        }

        public IExpression<bool> Condition { get { return _condition; } }
        public IExpression<T> IfTrue { get { return _iftrue; } }
        public IExpression<T> IfFalse { get; private set; }

        public void SetIfFalse(IExpression value) {
            IfFalse = Expression.Cast<T>(value);
        }

        /// <summary>
        /// Follows the else-if chain through IfFalse and returns the last ternary whose else branch
        /// is not itself a ternary.
        /// </summary>
        public Ternary<T> Last() {
            if (IfFalse == null || !(IfFalse is Ternary<T>))
                return this;
            return (IfFalse as Ternary<T>).Last();
        }

        public override T GetResult(IContext context) {
            bool condition = Condition.GetResult(context);
            if (!condition) {
                // A missing branch yields default(T) instead of throwing.
                if (IfFalse == null)
                    return default(T);
                return IfFalse.GetResult(context);
            }
            if (IfTrue == null)
                return default(T);
            return _iftrue.GetResult(context);
        }

        /// <summary>
        /// This factory method is used to enforce smaller ternary expressions (for perfomance reasons).
        /// </summary>
        /// <typeparam name="TNew">The result type of the expression.</typeparam>
        /// <returns>In case of the <paramref name="condition"/> is a constant, one other branch is evaluated and returned directly; otherwise a <see cref="Ternary{TResultType}"/> is created with casted branches.</returns>
        public static IExpression<TNew> New<TNew>(IExpression<bool> condition, IExpression<TNew> iftrue, IExpression<TNew> iffalse) {

            #region CanComputeWithoutContext 
            // (true ? iftrue : iffalse);
            if (CanComputeWithoutContext(condition, iftrue, iffalse)) {
                // A constant condition picks a branch at once, so no node is built; both branches
                // must be non-null for this to apply.
                if (condition.GetResult(null) == false)
                    return iffalse;
                return iftrue;
            }
            #endregion

            // Redundant interval checks are removed before the other rewrites, so those rewrites
            // see the reduced else branch.
            iffalse = RemoveDumbIntervalChecksOfIfFalseBranch(condition, iffalse);

            #region a*x ? a*y`a*(x ? y)
            Mul iftrueMul = iftrue as Mul;
            if (iftrueMul != null) {
                // c ? a*y : a becomes a*(c ? y : 1), since a*1 equals a.
                if (iftrueMul.Left.Equals(iffalse))
                    return Expression.Cast<TNew>(Mul.New(iftrueMul.Left, Ternary<double>.New(condition, iftrueMul.Right, Constants.One)));
                Mul iffalseMul = iffalse as Mul;
                // c ? a*x : a*y becomes a*(c ? x : y) when both products share the same left
                // factor.
                if(iffalseMul != null && iftrueMul.Left.Equals(iffalseMul.Left))
                    return Expression.Cast<TNew>(Mul.New(iftrueMul.Left, Ternary<double>.New(condition, iftrueMul.Right, iffalseMul.Right)));
            }
            #endregion

            // Else-branch ternaries whose condition repeats this one can never be true there, so
            // they are cut away.
            iffalse = CutDummyConditions(condition, iffalse);

            #region Ternary optimizations
            // Each rewrite returns null when it does not match; they are tried in this order, and
            // a plain ternary is built last.
            return PromoteOrIfPossible(condition, iftrue, iffalse) 
                ?? PromoteSwitchIfPossible(condition, iftrue, iffalse) 
                ?? CombineSwitchIfPossible(condition, iftrue, iffalse) 
                ?? new Ternary<TNew>(condition, iftrue, iffalse);
            #endregion
        }

        /// <summary>
        /// This method resolves dumb castings of a sub-ternary.
        /// <example>
        ///     X > a? A : A ? `is true X > a? A `else A
        /// </example>
        /// </summary>
        /// <typeparam name="TNew">The ternaries' types.</typeparam>
        /// <param name="cutCondition">The condition check after evaluation the <see cref="Ternary{T}"/>.</param>
        /// <param name="expression">The <see cref="Ternary{T}"/> to evaluate.</param>
        /// <returns>In case of a matching, the sub <see cref="Ternary{T}"/> is returned; otherwise the source.</returns>
        private static IExpression<TNew> CutDummyConditions<TNew>(IExpression<bool> cutCondition, IExpression<TNew> expression) {
            var ifFalse = expression as Ternary<TNew>;
            if (ifFalse == null)
                return expression;

            // In the else branch this condition is already known to be false, so an inner test of
            // the same condition is skipped.
            if (ifFalse.Condition.Equals(cutCondition))
                return CutDummyConditions(cutCondition, ifFalse.IfFalse);

            var binaryCondition = ifFalse.Condition as BinaryExpression<bool, bool>;
            if (binaryCondition == null)
                return expression;

            // An inner && condition containing this condition through && only is also treated as
            // unreachable.
            if (AndContainsCondition(binaryCondition, cutCondition))
                return CutDummyConditions(cutCondition, ifFalse.IfFalse);

            var cuttedIfFalse = CutDummyConditions(cutCondition, ifFalse.IfFalse);
            // The chain is rebuilt only when something deeper was cut; otherwise the original
            // instance is returned.
            if (!ReferenceEquals(cuttedIfFalse, ifFalse.IfFalse))
                return Ternary<TNew>.New(ifFalse.Condition, ifFalse.IfTrue, cuttedIfFalse);
            return expression;
        }

        private static bool AndContainsCondition(IExpression<bool> source, IExpression<bool> find) {
            if (source == null)
                return false;
            if (source.Equals(find))
                return true;
            var and = source as And;
            return and != null && (AndContainsCondition(and.Left, find) || AndContainsCondition(and.Right, find));
        }

        /// <summary>
        /// Searches the whole tree for the condition.
        /// </summary>
        public static bool ContainsCondition(BinaryExpression<bool, bool> source, IExpression<bool> find) {
            if (source == null)
                return false;

            // Operands are compared with Equals, and the search goes down through nested binary
            // boolean expressions only.
            if (source.Left.Equals(find) || source.Right.Equals(find))
                return true;

            return ContainsCondition(source.Left as BinaryExpression<bool, bool>, find) || ContainsCondition(source.Right as BinaryExpression<bool, bool>, find);
        }

        /// <summary>
        /// (true ? iftrue : iffalse)
        /// </summary>
        public static bool CanComputeWithoutContext(IExpression<bool> condition, IExpression iftrue, IExpression iffalse) {
            return condition is Constant<bool> && iftrue != null && iffalse != null;
        }

        /// <summary>
        /// height < 1 ? 1 : |height|   `|height| < 1 ? 1 : |height| 
        /// </summary>
        /// <typeparam name="TNew">The ternaries' types.</typeparam>
        /// <returns>The source (nothing matched) or the inner <see cref="Ternary{T}" />.</returns>
        private static IExpression<TNew> RemoveDumbIntervalChecksOfIfFalseBranch<TNew>(IExpression<bool> condition, IExpression<TNew> iffalse) {
            var iffalseTernary = iffalse as Ternary<TNew>;
            if (iffalseTernary == null)
                return iffalse;
            var innerAndExpression = iffalseTernary.Condition as And;
            if (innerAndExpression == null)
                return iffalseTernary;
            // x <= a ? p : ((x > a && q) ? r : s): in the else branch x > a is already true, so
            // only q is kept as the test.
            var leftGt = innerAndExpression.Left as Gt;
            var condLe = condition as Le;
            if (condLe == null || leftGt == null)
                return iffalseTernary;
            if (!condLe.SameRight(leftGt))
                return iffalseTernary;
            if (!condLe.SameLeft(leftGt))
                return iffalseTernary;

            return Ternary<TNew>.New(((And)iffalseTernary.Condition).Right, iffalseTernary.IfTrue, iffalseTernary.IfFalse);
        }

        /// <summary>
        /// Concats multiple conditions to case a missing `else `{if (condA); if (condB)}! `{if (condA || condB)}
        /// </summary>
        /// <typeparam name="TNew">The ternaries' types.</typeparam>
        /// <returns>Returns a new <see cref="Ternary{T}"/> using <see cref="Or"/>-condition-checking, otherwise `null.</returns>
        public static IExpression<TNew> PromoteOrIfPossible<TNew>(IExpression<bool> condition, IExpression<TNew> iftrue, IExpression<TNew> iffalse) {
            var ifFalseTernary = iffalse as Ternary<TNew>;
            if (ifFalseTernary == null)
                return null;

            // c1 ? y : (c2 ? y : z) becomes (c1 || c2) ? y : z, since both branches give the same
            // result.
            if (!ifFalseTernary.IfTrue.Equals(iftrue))
                return null;

            return New(Or.New(condition, ifFalseTernary.Condition), iftrue, ifFalseTernary.IfFalse);
        }

        /// <summary>
        /// Replaces and assembles expressions to `switch statements.
        /// </summary>
        /// <returns>A new <see cref="Switch"/> or `null.</returns>
        public static IExpression<TNew> PromoteSwitchIfPossible<TNew>(IExpression<bool> condition, IExpression<TNew> iftrue, IExpression<TNew> iffalse) {
            var ifFalseTernary = iffalse as Ternary<TNew>;
            if (ifFalseTernary == null)
                return null;

            // Two equality tests on the same left operand, x == a ? p : (x == b ? q : r), become a
            // switch on x with default r.
            if (!(condition is IEq && ifFalseTernary.Condition is IEq))
                return null;

            if (!Equals(((IEq)condition).Left, ((IEq)ifFalseTernary.Condition).Left))
                return null;

            return (IExpression<TNew>)Switch.New(((IEq)condition).Left, new IExpression[] { ((IEq)condition).Right, ((IEq)ifFalseTernary.Condition).Right }, 
                new IExpression[] { iftrue, ifFalseTernary.IfTrue }, ifFalseTernary.IfFalse);
        }

        /// <summary>
        /// Replaces and assembles expressions to `switch statements.
        /// </summary>
        /// <returns>A new <see cref="Switch"/> or `null.</returns>
        public static IExpression<TNew> CombineSwitchIfPossible<TNew>(IExpression<bool> condition, IExpression<TNew> iftrue, IExpression<TNew> iffalse) {
            var switchStatement = iffalse as ISwitch;
            // x == a ? y : `switch (x) {case b: y; default: ...}
            if (condition is IEq && switchStatement != null && Equals(((IEq)condition).Left, switchStatement.Switch))
                return (IExpression<TNew>)Switch.New(switchStatement.Switch, new IExpression[] { ((IEq)condition).Right }.Concat(switchStatement.Cases).ToArray(), 
                    new IExpression[] { iftrue }.Concat(switchStatement.Results).ToArray(), 
                    switchStatement.Default);
            // x in [a] ? y : `switch (x) {case [b]: y: default: ...}
            if (condition is IIn && switchStatement != null && Equals(((IIn)condition).Search, switchStatement.Switch)) {
                // Every value in the In list maps to the same result, so the true branch is
                // repeated once per value.
                var ifTrues = new IExpression[((IIn)condition).List.Length];
                for (int i = 0; i < ifTrues.Length; i++)
                    ifTrues[i] = iftrue;
                return (IExpression<TNew>)Switch.New(switchStatement.Switch,
                    ((IIn)condition).List.Concat(switchStatement.Cases).ToArray(),
                    ifTrues.Concat(switchStatement.Results).ToArray(),
                    switchStatement.Default);
            }
            return null;
        }

        public override IExpression Visit(IExpressionModifier modifier) {
            IExpression<bool> condition = (IExpression<bool>)Condition.Visit(modifier);
            IExpression<T> iftrue = IfTrue.Visit(modifier).Cast<T>();
            IExpression<T> iffalse = IfFalse == null ? null : IfFalse.Visit(modifier).Cast<T>();

            // When no child was changed, the modifier gets this same instance and New is not run
            // again.
            if ((Condition == condition) && (IfTrue == iftrue) && (IfFalse == iffalse))
                return modifier.Modify(this);

            // Changed children are rebuilt through New, so the simplifications are applied again.
            return modifier.Modify(New(condition, iftrue, iffalse));
        }

        public IExpression<TNew> Cast<TNew>() {
            // Each branch is cast separately; the condition keeps its bool type.
            return Ternary.New<TNew>(Condition, Expression.Cast<TNew>(IfTrue), Expression.Cast<TNew>(IfFalse));
        }

        public override string ToString() {
            return string.Format("{0} ? {1} : {2}", Condition, IfTrue, IfFalse);
        }
    }
}
