/*
 * Holds the nodes for ASTEmitter as a list used as a stack, with Push, Pop and Peek all working at
 * the list's end, so Pop and Peek on an empty stack throw. Compress merges the statements left
 * after a program into a single node.
 */
using System.Collections.Generic;
using System.Linq;
using Prilavel.RubyMath.Expressions;
using Prilavel.RubyMath.Expressions.Logical;

namespace Prilavel.RubyMath.Emitters
{
    internal class ExpressionStack
    {
        readonly List<IExpression> _data = new List<IExpression>();
    
        internal void Push(IExpression value)
        {
            _data.Add(value);
        }
    
        internal IExpression Pop()
        {
            var e = _data.Last();
            _data.RemoveAt(_data.Count - 1);
            return e;
        }

        public int Count { get { return _data.Count(); } }

        internal IExpression Peek()
        {
            return _data.Last();
        }

        public void Compress()
        {
            // A lone node is already a single root.
            if (_data.Count == 1) return;
            var highest = new List<IExpression>();

            // Collects nodes from the top down, in source order, stopping at an empty stack or a
            // Type constant, which stays in place.
            while (Count > 0 && !(Peek() is Constant<System.Type>))
            {
                var last = Pop();
                // A Get that directly follows a Set of the same identifier is dropped: "x = 5; x"
                // becomes just the Set.
                if (last is Expressions.Context.ISet && highest.Count > 0)
                {
                    var get = highest[0] as Prilavel.RubyMath.Expressions.Context.IGet;
                    if (get != null && get.Identifier == ((Prilavel.RubyMath.Expressions.Context.ISet)last).Identifier)
                        highest.RemoveAt(0);
                }

                highest.Insert(0, last);
            }

            if (highest.Count == 1)
            {
                Push(highest[0]);
                return;
            }

            // Reached only when the top node was a Type constant.
            if (highest.Count == 0) return;
            
            var multilineType = typeof (Multiline<>);
            // Multiline<T> takes its type from the last statement, which supplies the combined
            // result.
            var typeParams = new[] {highest.Last().ResultType};
            var constructType = multilineType.MakeGenericType(typeParams);
            var expression = (IExpression) System.Activator.CreateInstance(constructType, new object[] { highest.ToArray() });
            Push(expression);
        }
    }
}
