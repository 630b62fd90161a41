/*
 * Checks a boolean condition while an expression tree is evaluated and stops evaluation with a
 * caller-supplied message when the condition is false. On success the node yields true, so it can
 * sit inside larger boolean expressions.
 */
using System;

namespace Prilavel.RubyMath.Expressions
{
    public class Assertion : Expression<bool>, IFunction
    {
        private readonly IExpression<bool> _expression;
        private readonly IExpression<string> _message;

        public Assertion(IExpression<bool> expression, IExpression<string> message)
        {
            _expression = expression;
            _message = message;
        }

        public override bool GetResult(IContext context)
        {
            // The message expression is evaluated only when the condition is false, so a message
            // that is costly or that itself fails is never touched on success.
            if (!_expression.GetResult(context))
            {
                throw new InvalidOperationException(_message.GetResult(context));
            }
            return true;
        }

        public override IExpression Visit(IExpressionModifier modifier)
        {
            IExpression<bool> boolExpr = Cast<bool>(_expression.Visit(modifier));
            IExpression<string> strExpr = Expression.Cast<string>(_message.Visit(modifier));
            return modifier.Modify(boolExpr == _expression && strExpr == _message 
                ? (IExpression<bool>) this 
                : new Assertion(boolExpr, strExpr));
        }

        public override string ToString()
        {
            return string.Format("assert({0}, {1})", _expression, _message);
        }
    }
}
