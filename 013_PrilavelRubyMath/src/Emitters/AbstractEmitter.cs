/*
 * Declares the set of operations a parser drives to build its output: loading literals, arithmetic
 * and comparison, variables, macros, conditionals, method calls and definitions, helpers and
 * arrays. Emit maps binary operator tokens onto the matching abstract method, while the other
 * operations are called directly by name. Implementations such as ASTEmitter give each operation
 * its stack behaviour.
 */
using System;
using Prilavel.RubyMath.Scanner;

namespace Prilavel.RubyMath.Emitters
{
    public abstract class AbstractEmitter
    {
        /// <summary>
        /// Handles only the binary operator tokens listed; any other token type, including ones
        /// handled through direct calls such as Not, throws NotSupportedException.
        /// </summary>
        public void Emit(TokenType operation)
        {
            switch (operation)
            {
                case TokenType.Plus:
                    {
                        Add();
                        break;
                    }
                case TokenType.Minus:
                    {
                        Sub();
                        break;
                    }
                case TokenType.Times:
                    {
                        Mul();
                        break;
                    }
                case TokenType.Divide:
                    {
                        Div();
                        break;
                    }
                case TokenType.Mod:
                    {
                        Rem();
                        break;
                    }
                case TokenType.Concat:
                    {
                        Concat();
                        break;
                    }
                case TokenType.Lt:
                    {
                        Clt();
                        break;
                    }
                case TokenType.Leq:
                    {
                        Cle();
                        break;
                    }
                case TokenType.Gt:
                    {
                        Cgt();
                        break;
                    }
                case TokenType.Geq:
                    {
                        Cge();
                        break;
                    }
                case TokenType.Eq:
                    {
                        Ceq();
                        break;
                    }
                case TokenType.Neq:
                    {
                        Neq();
                        break;
                    }
                case TokenType.Pow:
                    {
                        Pow();
                        break;
                    }
                // The membership operator has no operation of its own; it becomes a two-argument
                // call to a method named "in".
                case TokenType.In:
                    {
                        MethodCall("in", 2);
                        break;
                    }
                default:
                    {
                        throw new NotSupportedException();
                    }
            }
        }

        /// <summary>
        /// Each Ldc overload loads one literal; ASTEmitter pushes it as a constant node.
        /// </summary>
        public abstract void Ldc(int value);

        public abstract void Ldc(double value);

        public abstract void Ldc(bool value);

        public abstract void Ldc(string value);

        public abstract void Ldc(Type type);

        /// <summary>
        /// In ASTEmitter, each binary operation pops the right operand, then the left, and pushes
        /// one result.
        /// </summary>
        public abstract void Concat();

        public abstract void Add();

        public abstract void Sub();

        public abstract void Mul();

        public abstract void Div();

        public abstract void Rem();

        public abstract void Clt();

        public abstract void Cle();

        public abstract void Cgt();

        public abstract void Cge();

        public abstract void Ceq();

        public abstract void Neq();

        public abstract void Pow();

        public abstract void Not();

        public abstract void Or();

        public abstract void And();

        /// <summary>
        /// Consumes three operands: the condition, the then-branch and the else-branch.
        /// </summary>
        public abstract void Ternary();

        public abstract void MethodCall(string methodName, int paramCount);

        public abstract void Get(string identifierName);

        public abstract void Set(string identifierName);

        public abstract void Macro(string identifierName);

        /// <summary>
        /// If must come before any ElsIf or Else, since those attach to the node left on the stack.
        /// </summary>
        public abstract void If();

        public abstract void ElsIf();

        public abstract void Else();
        /// <summary>
        /// In ASTEmitter, End and EOE do nothing; EOP compresses the stack into one expression.
        /// </summary>
        public abstract void End();
        public abstract void EOE();
        public abstract void EOP();
        /// <summary>
        /// ASTEmitter expects a name constant with a Type constant pushed after it.
        /// </summary>
        public abstract void Argument();
        public abstract void Def();
        public abstract void Helper(string helper);
        /// <summary>
        /// length is the number of elements to pop from the stack.
        /// </summary>
        public abstract void Array(int length);
    }
}
