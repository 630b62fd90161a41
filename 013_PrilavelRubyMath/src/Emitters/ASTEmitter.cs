/*
 * Builds an expression tree from a stream of stack-machine calls that a parser makes through
 * AbstractEmitter, such as Ldc, Add, Get and If. Each operation pops its operands from one shared
 * ExpressionStack and pushes a combined node. MethodParser works on that same stack for method
 * calls and definitions. Identifiers resolve from macros first, then math constants, then an
 * untyped variable lookup. Helper text goes to an IHelperResolver and the result is cached per
 * helper string. After EOP, GetRoot reads the finished tree from the top of the stack.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Prilavel.RubyMath.Expressions;
using Prilavel.RubyMath.Expressions.Arithmetic;
using Prilavel.RubyMath.Expressions.Context;
using Prilavel.RubyMath.Expressions.Logical;
using Prilavel.RubyMath.Helpers;

namespace Prilavel.RubyMath.Emitters
{
    public class ASTEmitter : AbstractEmitter
    {
        /// <summary>
        /// Keys compare case-insensitively, so "{Name}" and "{name}" share one resolved expression
        /// and the resolver is asked only once.
        /// </summary>
        private readonly Dictionary<string, IExpression> _helpersCache = new Dictionary<string, IExpression>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Keys here are case-sensitive, unlike the helper cache, and Macro uses Add, so defining
        /// the same macro name twice throws.
        /// </summary>
        private readonly Dictionary<string, IExpression> _macros = new Dictionary<string, IExpression>();

        private readonly MethodParser _methodParser;
        private readonly string _originalExpression;
        private readonly IHelperResolver _resolver;

        /// <summary>
        /// Passed unchanged to every Concat node this emitter builds.
        /// </summary>
        private readonly bool _resolving;
        /// <summary>
        /// Also handed to MethodParser; when true, string helper results are not wrapped in
        /// DeepParsingExpression.
        /// </summary>
        private readonly bool _simplifying;
        private readonly ExpressionStack _stack = new ExpressionStack();

        public ASTEmitter(IHelperResolver resolver = null, string originalExpression = null,
            bool simplifying = false, bool resolving = false)
        {
            // A NullResolver has no helpers, so with no resolver given, any Helper call whose
            // lookup reaches the resolver throws NotSupportedException.
            _resolver = resolver ?? new NullResolver();
            _originalExpression = originalExpression;
            _simplifying = simplifying;
            _resolving = resolving;

            // The parser gets this emitter's own stack, so method calls work on the same operands
            // as every other operation.
            _methodParser = new MethodParser(_stack, simplifying);
        }

        public override void Ldc(int value)
        {
            _stack.Push(Constant.New(value));
        }

        public override void Ldc(double value)
        {
            _stack.Push(Constant<double>.New(value));
        }

        public override void Ldc(bool value)
        {
            _stack.Push(Constant<bool>.New(value));
        }

        public override void Ldc(string value)
        {
            _stack.Push(Constant<string>.New(value));
        }

        public override void Ldc(Type type)
        {
            _stack.Push(Constant<Type>.New(type));
        }

        /// <summary>
        /// Operands come off in reverse push order: for "a + b", a is pushed first, so the first
        /// Pop returns b.
        /// </summary>
        public override void Add()
        {
            var right = _stack.Pop();
            var left = _stack.Pop();

            // Concatenation happens only when both sides are string-typed expressions; "x" + 1 is
            // cast to double and added as arithmetic.
            if (left is IExpression<string> && right is IExpression<string>)
                _stack.Push(Prilavel.RubyMath.Expressions.Concat.New(left, right, _resolving));
            else
                _stack.Push(Prilavel.RubyMath.Expressions.Arithmetic.Add.New(Expression.Cast<double>(left), Expression.Cast<double>(right)));
        }

        /// <summary>
        /// Pops right, then left, casts both to TIn and pushes func's node; comparisons use TIn =
        /// double and TOut = bool.
        /// </summary>
        private void BinaryOp<TIn, TOut>(Func<IExpression<TIn>, IExpression<TIn>, IExpression<TOut>> func)
        {
            var right = Expression.Cast<TIn>(_stack.Pop());
            var left = Expression.Cast<TIn>(_stack.Pop());

            _stack.Push(func(left, right));
        }

        /// <summary>
        /// Shorthand for operations whose operands and result share one type.
        /// </summary>
        private void BinaryOp<T>(Func<IExpression<T>, IExpression<T>, IExpression<T>> func)
        {
            BinaryOp<T, T>(func);
        }

        /// <summary>
        /// Unlike Add, this always casts both operands to string, whatever their types.
        /// </summary>
        public override void Concat()
        {
            var right = Expression.Cast<string>(_stack.Pop());
            var left = Expression.Cast<string>(_stack.Pop());

            _stack.Push(Prilavel.RubyMath.Expressions.Concat.New(left, right, _resolving));
        }

        public override void Sub()
        {
            BinaryOp<double>(Prilavel.RubyMath.Expressions.Arithmetic.Sub.New);
        }

        public override void Mul()
        {
            BinaryOp<double>(Prilavel.RubyMath.Expressions.Arithmetic.Mul.New);
        }

        public override void Div()
        {
            BinaryOp<double>(Prilavel.RubyMath.Expressions.Arithmetic.Div.New);
        }

        public override void Rem()
        {
            BinaryOp<double>(Prilavel.RubyMath.Expressions.Arithmetic.Rem.New);
        }

        public override void Pow()
        {
            BinaryOp<double>(Prilavel.RubyMath.Expressions.Arithmetic.Pow.New);
        }

        public override void Clt()
        {
            BinaryOp<double, bool>(Lt.New);
        }

        public override void Cle()
        {
            BinaryOp<double, bool>(Le.New);
        }

        public override void Cgt()
        {
            BinaryOp<double, bool>(Gt.New);
        }

        public override void Cge()
        {
            BinaryOp<double, bool>(Ge.New);
        }

        public override void Or()
        {
            BinaryOp<bool>(Prilavel.RubyMath.Expressions.Logical.Or.New);
        }

        public override void And()
        {
            BinaryOp<bool>(Prilavel.RubyMath.Expressions.Logical.And.New);
        }

        public override void End()
        {
        }

        public override void EOE()
        {
            //Nothing to do here.
        }

        /// <summary>
        /// Collapses the statements left on the stack into a single node, so GetRoot sees one
        /// expression.
        /// </summary>
        public override void EOP()
        {
            _stack.Compress();
        }

        /// <summary>
        /// Eq&lt;T&gt; needs both operands of one type known only at run time, so the left side is
        /// cast to the right side's result type and Eq is built by reflection.
        /// </summary>
        public override void Ceq()
        {
            var right = _stack.Pop();
            var left = Expression.CastTo(right.ResultType, _stack.Pop());

            // Re-casts an operand that reports object as its result type but is not an
            // IExpression<object>, so it fits an Eq<object> parameter.
            if (right.ResultType == typeof(object) && !(right is IExpression<object>))
                right = Expression.CastTo(right.ResultType, right);

            var eqGenericType = typeof(Eq<>).MakeGenericType(right.ResultType);
            var eqMethod = eqGenericType.GetMethod("New");
            // New is generic as well, so the method is closed over the same type as its class.
            eqMethod = eqMethod.MakeGenericMethod(right.ResultType);
            var result = (IExpression)eqMethod.Invoke(this, new[]{left, right});
            _stack.Push(result);
        }

        public override void Neq()
        {
            // Same steps as Ceq, building Neq<T> instead of Eq<T>.
            var right = _stack.Pop();
            var left = Expression.CastTo(right.ResultType, _stack.Pop());

            if (right.ResultType == typeof(object) && !(right is IExpression<object>))
                right = Expression.CastTo(right.ResultType, right);

            var neqGenericType = typeof(Neq<>).MakeGenericType(right.ResultType);
            var neqMethod = neqGenericType.GetMethod("New");
            neqMethod = neqMethod.MakeGenericMethod(right.ResultType);
            var result = (IExpression)neqMethod.Invoke(this, new[] { left, right });
            _stack.Push(result);
        }

        public override void Not()
        {
            var value = Expression.Cast<bool>(_stack.Pop());
            _stack.Push(Prilavel.RubyMath.Expressions.Logical.Not.New(value));
        }

        /// <summary>
        /// The parser pushes condition, then the then-branch, then the else-branch, so they are
        /// popped in reverse order.
        /// </summary>
        public override void Ternary()
        {
            var elseExpr = _stack.Pop();
            var thenExpr = _stack.Pop();
            var condition = Expression.Cast<bool>(_stack.Pop());

            var expr = Prilavel.RubyMath.Expressions.Ternary.New(condition, thenExpr, elseExpr);
            _stack.Push(expr);
        }

        public override void MethodCall(string methodName, int paramCount)
        {
            _methodParser.Parse(methodName, paramCount);
        }

        /// <summary>
        /// Lookup order: macro, then math constant, then a Get&lt;object&gt; that reads the name at
        /// evaluation time.
        /// </summary>
        public override void Get(string identifierName)
        {
            IExpression expression = _macros.ContainsKey(identifierName) ? _macros[identifierName] : null;
            expression = expression ?? MathConstants.GetExpression(identifierName);
            expression = expression ?? new Get<object>(identifierName);

            _stack.Push(expression);
        }

        /// <summary>
        /// Set&lt;T&gt; is closed over the value's result type via reflection; the Set node stays
        /// on the stack as a statement.
        /// </summary>
        public override void Set(string identifierName)
        {
            var valueExpr = _stack.Pop();
            var type = typeof (Set<>);
            var typeParams = new[] { valueExpr.ResultType};
            var constructedType = type.MakeGenericType(typeParams);
            var expr = (IExpression)Activator.CreateInstance(constructedType, identifierName, valueExpr);
            _stack.Push(expr);
        }

        /// <summary>
        /// Pushes nothing; a later Get of this name pushes the same stored expression object in
        /// place of a variable lookup.
        /// </summary>
        public override void Macro(string identifierName)
        {
            var valueExpr = _stack.Pop();
            _macros.Add(identifierName, valueExpr);
        }

        /// <summary>
        /// The else branch starts as null and takes its result type from the true branch; a later
        /// ElsIf or Else fills it in.
        /// </summary>
        public override void If()
        {
            var trueExpr = _stack.Pop();
            var condition = Expression.Cast<bool>(_stack.Pop());

            var e = Prilavel.RubyMath.Expressions.Ternary.New(condition, trueExpr, null, trueExpr.ResultType);

            _stack.Push(e);
        }

        /// <summary>
        /// Pushes nothing: the new conditional is attached as the else branch of the node returned
        /// by Last() on the top of the stack. Last and SetIfFalse are bound at run time through
        /// dynamic.
        /// </summary>
        public override void ElsIf()
        {
            var trueExpr = _stack.Pop();
            var condition = Expression.Cast<bool>(_stack.Pop());

            var elsIfExpr = Prilavel.RubyMath.Expressions.Ternary.New(condition, trueExpr, null, trueExpr.ResultType);

            dynamic last = _stack.Peek();
            last.Last().SetIfFalse(elsIfExpr);
        }

        /// <summary>
        /// Pops the else value and attaches it the same way ElsIf does. For "if a then x elsif b
        /// then y else z", If pushes T1(a, x), ElsIf builds T2(b, y) and attaches it, then Else
        /// attaches z.
        /// </summary>
        public override void Else()
        {
            var expr = _stack.Pop();
            dynamic last = _stack.Peek();
            last.Last().SetIfFalse(expr);
        }

        public override void Helper(string helper)
        {
            IExpression expression;
            if (!_helpersCache.ContainsKey(helper))
            {
                // A helper starting with "#%" has two-character brackets at each end; any other
                // has one. For "{name}", the offset is 1, the inner text is "name", the left
                // bracket is "{" and the right bracket is "}".
                var positionInString = helper.StartsWith("#%") ? 2 : 1;
                var withoutBrackets = helper.Substring(positionInString, helper.Length - positionInString * 2);
                // The inner text is parsed and resolved again as an expression, using the same
                // resolver.
                var value = RubyMathEngine.Resolve(withoutBrackets, _resolver);
                var leftBracket = helper.Substring(0, positionInString);
                var rightBracket = helper.Substring(helper.Length - positionInString);
                // Braces yield an Optional over the inner value cast to string, without asking the
                // resolver.
                if (leftBracket == "{" && rightBracket == "}")
                    expression = Optional.New(Expression.Cast<string>(value));
                else if (value is Constant<string>)
                {
                    // A constant inner value is rebuilt into a literal key; with brackets "[" and
                    // "]" around a constant "abc", the key is "[abc]".
                    var key = leftBracket + ((Constant<string>)value).RawValue + rightBracket;
                    expression = _resolver.Resolve(key);
                }
                else
                {
                    // A non-constant inner value is wrapped as left bracket + value + right
                    // bracket, and the resolver receives the brackets and that composed string
                    // expression.
                    var exprToHold = Prilavel.RubyMath.Expressions.Concat.New(
                        Prilavel.RubyMath.Expressions.Concat.New(
                            Constant<string>.New(leftBracket), value, _resolving),
                        Constant<string>.New(rightBracket), _resolving);
                    expression = _resolver.Resolve(leftBracket, rightBracket, exprToHold);
                }

                if (expression is IExpression<string> && !_simplifying)
                    expression = new DeepParsingExpression<string>(expression as IExpression<string>,
                        _resolver, _originalExpression);

                // The cache stores the final result, wrapped or not, so repeating the same helper
                // text reuses it without resolving again.
                _helpersCache.Add(helper, expression);
            }
            else
                expression = _helpersCache[helper];

            _stack.Push(expression);
        }

        /// <summary>
        /// Casts the top of the stack; on an empty stack, Last() throws.
        /// </summary>
        public IExpression<T> GetRoot<T>()
        {
            return Expression.Cast<T>(_stack.Peek());
        }

        /// <summary>
        /// Unlike the generic overload, returns null when the stack is empty.
        /// </summary>
        public IExpression GetRoot()
        {
            return _stack.Count != 0 ? _stack.Peek() : null;
        }

        public override void Argument()
        {
            // Expects a Type constant on top with a string name constant beneath it; any other
            // node makes the direct casts throw.
            var type = ((Constant<Type>)_stack.Pop()).GetResult(null);
            var name = ((Constant<string>)_stack.Pop()).GetResult(null);
            _stack.Push(Prilavel.RubyMath.Expressions.Argument.New(type, name));
        }

        public override void Def()
        {
           _methodParser.DefineMethod();
        }



        /// <summary>
        /// The element type comes from the top node, which is the last element. Each element is
        /// inserted at index 0, so pushes of 1, 2, 3 are popped as 3, 2, 1 and end up as [1, 2, 3].
        /// Every element must fit IExpression of that type.
        /// </summary>
        public override void Array(int length)
        {
            var innerType = _stack.Peek().ResultType;
            var exprInterfaceType = typeof(IExpression<>).MakeGenericType(innerType);
            var listType = typeof(List<>).MakeGenericType(exprInterfaceType);
            var list = Activator.CreateInstance(listType);
            var method = listType.GetMethod("Insert");

            for (var i = 0; i < length; i++)
                method.Invoke(list, new object[] {0, _stack.Pop()});

            var enumerableType = typeof(Enumerable<>).MakeGenericType(innerType);

            var expression = (IExpression) Activator.CreateInstance(enumerableType, list);
            _stack.Push(expression);
        }
    }
}
