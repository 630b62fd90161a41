/*
 * Adapts a Func delegate to IExpressionModifier, so Modify returns whatever the delegate gives for
 * each node.
 */
using System;

namespace Prilavel.RubyMath.Expressions {
	class FuncModifier : IExpressionModifier {
		private readonly Func<IExpression, IExpression> _func;

		public FuncModifier(Func<IExpression, IExpression> func) {
			_func = func;
		}

		public IExpression Modify(IExpression source) {
			return _func(source);
		}
	}
}
