/*
 * Turns a sequence of tokens into calls on an AbstractEmitter. It is a recursive-descent parser
 * that looks one token ahead. Parse filters the tokens, loads the first token, parses one
 * expression and then requires EOP. Each rule hands off to the next tighter-binding level: or,
 * and, equality, relational, additive, multiplicative, power, unary, primary. A binary operator
 * reaches the emitter only after both of its operands. Two pieces of shared state steer the
 * grammar: a flag that lets a comma act as a decimal separator, and a depth counter for call
 * parameter lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prilavel.RubyMath.Emitters;
using Prilavel.RubyMath.Scanner;

namespace Prilavel.RubyMath.Parser
{
    [Serializable]
    public class UnexpectedTokenException : Exception
    {
        /// <summary>
        /// The message embeds the unexpected token's own string form.
        /// </summary>
        internal UnexpectedTokenException(Token unexpected) : base(string.Format("Unexpected token {0}",unexpected)){}
    }

    class ExpressionParser : IDisposable
    {
        /// <summary>
        /// When true, an integer followed by a comma and another integer is read as one decimal
        /// number, so 1,5 becomes 1.5. Bracket lists, def argument lists and call parameter lists
        /// set it false while they run and then restore the saved value. Inside f(1,5) the comma
        /// therefore separates two arguments.
        /// </summary>
        private bool acceptingCommaAsDecimalSymbol = true;
        /// <summary>
        /// Only stores the source and emitter; no token is read until Parse runs.
        /// </summary>
        internal ExpressionParser(IEnumerable<Token> source,AbstractEmitter emitter)
        {
            Source = source;
            Emitter = emitter;
        }

        public IEnumerable<Token> Source { get; private set; }
        public AbstractEmitter Emitter { get; private set; }

        #region Grammar

        public void Parse()
        {
         // Tokens whose type is selected by TokenType.ToIgnore are filtered out here, so no
         // grammar rule ever sees them.
         _sourceEnumeratorField = Source.Where(t=>TokenType.ToIgnore.NotContains(t.Type)).GetEnumerator();
         // Priming step: with no current token yet, Match(Undefined) passes its check and just
         // loads the first token into the lookahead. Without this call every rule would start from
         // a null token.
         Match(TokenType.Undefined);
         Expression();
         // The whole input must be consumed; any leftover token makes Match throw
         // UnexpectedTokenException.
         Match(TokenType.EOP);
         Emitter.EOP();
         _sourceEnumeratorField.Dispose();
        }

        #region Grammar Rules

        private void Expression()
        {
            ListExpression();
        }

        private void ListExpression(bool forceList = false)
        {
            // A leading bracket starts an array literal of comma-separated ternary expressions.
            // count starts at 1 because one element is always parsed, so [1,2,3] emits three
            // elements and then Array(3).
            if (TryMatch(TokenType.LBracket))
            {
                var oldValue = acceptingCommaAsDecimalSymbol;
                acceptingCommaAsDecimalSymbol = false;
                TernaryExpression();
                var count = 1;
                while(TryMatch(TokenType.Comma))
                {
                    count++;
                    TernaryExpression();
                }
                Match(TokenType.RBracket);
                Emitter.Array(count);
                acceptingCommaAsDecimalSymbol = oldValue;
            } 
            else
            {
                // Used for the right side of in. The bracket test above has already failed here,
                // so this Match throws: in must be followed by a bracket list.
                if (forceList) Match(TokenType.LBracket);
                // Inside a call's parameter list each argument is a single ternary expression.
                // Def, if and semicolon chains are not parsed there, which leaves the semicolon
                // free to separate arguments.
                if (gettingParameterList == 0) DefExpression();
                else TernaryExpression();
            }
        }

        private void DefExpression()
        {
            // Syntax is def name(args) [: type] body end. The emitter receives the name, each
            // argument, the return type and the body, then Def.
            if (_inputTokenField.Type == TokenType.DefStatement)
            {
                Match(TokenType.DefStatement);
                if (_inputTokenField.Type == TokenType.Identifier)
                {
                    // The name is emitted only when an identifier follows; otherwise the Match
                    // below throws.
                    Emitter.Ldc(((Token<string>) _inputTokenField).Value);
                }
                Match(TokenType.Identifier);
                DefArgumentList();

                TypeDefinition();

                IfExpression();

                Match(TokenType.EndStatement);
                Emitter.Def();

                // After end, more semicolon-separated statements can follow the definition in the
                // same input.
                MultiExpressionTail();
            }
            else IfExpression();
        }

        private void DefArgumentList()
        {
            var oldValue = acceptingCommaAsDecimalSymbol;
            acceptingCommaAsDecimalSymbol = false;
            Match(TokenType.LParen);
            // Empty parentheses are accepted, because the argument loop runs only when an
            // identifier follows the opening paren.
            if (_inputTokenField.Type == TokenType.Identifier)
            {
                DefArgument();
                while (TryMatch(TokenType.Comma))
                {
                    DefArgument();
                }
            }
            Match(TokenType.RParen);
            acceptingCommaAsDecimalSymbol = oldValue;
        }

        private void DefArgument()
        {
            // For each argument the emitter gets the name, then its type from TypeDefinition, then
            // Argument.
            Emitter.Ldc(((Token<string>)_inputTokenField).Value);
            Match(TokenType.Identifier);
            TypeDefinition();
            Emitter.Argument();
        }

        private void TypeDefinition()
        {
            // ": bool", ": number" and ": string" map to bool, double and string. Without a colon
            // the type defaults to double, so in def f(x) the parameter x is typed double.
            if (_inputTokenField.Type == TokenType.Colon)
            {
                Match(TokenType.Colon);
                var type = ((Token<string>)_inputTokenField).Value;
                switch (type)
                {
                    case "bool":
                        Emitter.Ldc(typeof (bool));
                        break;
                    case "number":
                        Emitter.Ldc(typeof (double));
                        break;
                    case "string":
                        Emitter.Ldc(typeof (string));
                        break;
                }
                Match(TokenType.Identifier);
                
            }            
            else
            {
                Emitter.Ldc(typeof(double));
            }
        }

        private void IfExpression()
        {
            // Emission order is: condition, body, If; then condition, body, ElsIf for each elsif;
            // then the else body (or 0), Else; then End.
            if (_inputTokenField.Type == TokenType.IfStatement)
            {
                If();
                ElsIf();
                Else();
                End();
            }
            else MultiExpression();
        }

        private void If()
        {
            Match(TokenType.IfStatement);
            // Condition and body are two consecutive multi-expressions. The first one stops at the
            // first token that cannot extend it, and the body starts there.
            MultiExpression();
            MultiExpression();
            Emitter.If();
        }

        private void ElsIf()
        {
            // Zero or more elsif branches, each emitted as soon as it is parsed.
            while (_inputTokenField.Type == TokenType.ElsIfStatement)
            {
                Match(TokenType.ElsIfStatement);
                MultiExpression();
                MultiExpression();
                Emitter.ElsIf();
            }
        }

        private void Else()
        {
            if (_inputTokenField.Type == TokenType.ElseStatement)
            {
                Match(TokenType.ElseStatement);
                MultiExpression();
                Emitter.Else();
            }
            else
            {
                // Without an else branch, the if gives 0 when no condition holds.
                Emitter.Ldc(0);
                Emitter.Else();
            }
        }

        private void End()
        {
            Match(TokenType.EndStatement);
            Emitter.End();
        }

        private void MultiExpression()
        {
            TernaryExpression();
            MultiExpressionTail();
        }

        private void MultiExpressionTail()
        {
            // Each semicolon ends one statement (EOE) and starts another, which may be an if, a
            // def or a plain ternary expression.
            while (_inputTokenField.Type == TokenType.Semicolon)
            {
                Match(TokenType.Semicolon);
                Emitter.EOE();

                // These two tests are not chained. After an if block, the ternary branch below
                // still runs when no def follows; it parses nothing when the lookahead is not a
                // start symbol.
                if (_inputTokenField.Type == TokenType.IfStatement) IfExpression();
                if (_inputTokenField.Type == TokenType.DefStatement) DefExpression();
                else TernaryExpression();   
            }            
        }
        private void TernaryExpression()
        {
            LogicalExpression();
            // Syntax is cond then a : b. The emitter gets the condition, both branches, then
            // Ternary. Each branch is a full Expression, so it may hold a list or another ternary.
            if (_inputTokenField.Type == TokenType.Then)
            {
                Match(TokenType.Then);
                Expression();
                Match(TokenType.Colon);
                Expression();
                Emitter.Ternary();
            }
        }

        private void LogicalExpression()
        {
            // When the lookahead cannot start an expression, nothing is parsed or emitted. Whether
            // that is an error is left to the caller's later Match calls.
            if (_inputTokenField.Type.IsStartSymbol())
            {
                BooleanExpression();
                BooleanExpressionTail();
            }
        }

        private void BooleanExpression()
        {                
            if (_inputTokenField.Type.IsStartSymbol()) 
            {
                BooleanAndExpression();
                BooleanAndExpressionTail();
            }
            else throw new UnexpectedTokenException(_inputTokenField);
        }

        private void BooleanExpressionTail()
        {
            // Or nests to the right. a or b or c emits a, b, c, Or, Or, which is a or (b or c).
            // Because its operands come from BooleanExpression, and binds tighter than or.
            if (_inputTokenField.Type == TokenType.Or)
            {
                Match(_inputTokenField.Type);
                BooleanExpression();
                BooleanExpressionTail();
                Emitter.Or();
            }
        }

        private void BooleanAndExpression()
        {
            if (_inputTokenField.Type.IsStartSymbol())
            {
                EqualityExpression();
                EqualityExpressionTail();
            }
            else throw new UnexpectedTokenException(_inputTokenField);
        }
        private void BooleanAndExpressionTail()
        {
            // And nests to the right the same way: a and b and c emits a, b, c, And, And.
            if (_inputTokenField.Type == TokenType.And)
            {
                Match(_inputTokenField.Type);
                BooleanAndExpression();
                BooleanAndExpressionTail();
                Emitter.And();
            }
        }

        private void EqualityExpression()
        {
            if (_inputTokenField.Type.IsStartSymbol())
            {
                RelationalExpression();
                RelationalExpressionTail();
            }
            else throw new UnexpectedTokenException(_inputTokenField);
        }

        private void EqualityExpressionTail()
        {
            // For in, the right side must be a bracket list. Other equality operators parse
            // another equality expression plus its own tail before emitting, so they nest to the
            // right like or.
            if (_inputTokenField.Type.IsEqualityOperator())
            {
                var type = _inputTokenField.Type;
                Match(_inputTokenField.Type);
                if (type == TokenType.In)
                {
                    ListExpression(true);
                }
                else
                {
                    EqualityExpression();
                    EqualityExpressionTail();
                }
                Emitter.Emit(type);
            }
        }

        private void RelationalExpression()
        {
            if (_inputTokenField.Type.IsStartSymbol())
            {
                AdditiveExpression();
                AdditiveExpressionTail();
            }
            else throw new UnexpectedTokenException(_inputTokenField);
        }
        private void RelationalExpressionTail()
        {
            // The negated NotContains test on the combined Gt|Geq|Lt|Leq value picks out the four
            // comparison tokens. These nest to the right: a < b < c emits a, b, c, <, <.
            if(!(TokenType.Gt | TokenType.Geq | TokenType.Lt | TokenType.Leq).NotContains(_inputTokenField.Type))
            {
                var type = _inputTokenField.Type;
                Match(type);
                RelationalExpression();
                RelationalExpressionTail();
                Emitter.Emit(type);
            }
        }

        private void AdditiveExpression()
        {
            if (_inputTokenField.Type.IsStartSymbol())
            {
                MultiplicativeExpression();
                MultiplicativeExpressionTail();
            }
            else throw new UnexpectedTokenException(_inputTokenField);
        }

        private void AdditiveExpressionTail()
        {
            // Left-associative: the operator is emitted right after its right operand and before
            // the tail recurses. So a - b - c emits a, b, -, c, -, which is (a - b) - c.
            if (_inputTokenField.Type.IsAdditiveOperator())
            {
                var type = _inputTokenField.Type;
                Match(type);
                AdditiveExpression();
                Emitter.Emit(type);
                AdditiveExpressionTail();                
            }
        }

        private void MultiplicativeExpression()
        {
            if (_inputTokenField.Type.IsStartSymbol())
            {
                PowerExpression();
                PowerExpressionTail();
            }
            else throw new UnexpectedTokenException(_inputTokenField);
        }

        private void MultiplicativeExpressionTail()
        {
            // Left-associative like the additive tail. 8 / 4 / 2 emits 8, 4, /, 2, /, which gives
            // (8 / 4) / 2 = 1.
            if(_inputTokenField.Type.IsMultiplicativeOperator())
            {
                var type = _inputTokenField.Type;
                Match(type);
                MultiplicativeExpression();
                Emitter.Emit(type);
                MultiplicativeExpressionTail();
            }
        }

        private void PowerExpression()
        {
            if (_inputTokenField.Type.IsStartSymbol())
            {
                UnaryExpression();
            }
            else throw new UnexpectedTokenException(_inputTokenField);            
        }

        private void PowerExpressionTail()
        {
            // Right-associative: the operator is emitted only after the rest of the chain. So 2 ^
            // 3 ^ 2 emits 2, 3, 2, ^, ^, which is 2 ^ 9 = 512.
            if(_inputTokenField.Type == TokenType.Pow)
            {
                Match(_inputTokenField.Type);
                PowerExpression();
                PowerExpressionTail();
                Emitter.Emit(TokenType.Pow);
            }
        }

        private void UnaryExpression()
        {
            switch(_inputTokenField.Type)
            {
                // Not applies to a single primary, so not a and b is (not a) and b.
                case TokenType.Not:
                    {
                        Match(TokenType.Not);
                        PrimaryExpression();
                        Emitter.Not();
                        break;
                    }
                case TokenType.Minus:
                    {
                        // Negation is emitted as multiplication by -1 after the operand. Since
                        // power sits above unary, -2 ^ 2 parses as (-2) ^ 2 = 4.
                        Match(TokenType.Minus);
                        PrimaryExpression();
                        Emitter.Ldc(-1);
                        Emitter.Mul();
                        break;
                    }
                case TokenType.Plus:
                    {
                        // Unary plus is consumed and emits nothing.
                        Match(TokenType.Plus);
                        PrimaryExpression();
                        break;
                    }
                case TokenType.Identifier:
                case TokenType.False:
                case TokenType.True:
                case TokenType.Integer:
                case TokenType.Float:
                case TokenType.String:
                case TokenType.LParen:
                case TokenType.Helper:
                    {
                        PrimaryExpression();
                        break;
                    }
            }
        }

        private void PrimaryExpression()
        {
            var type = _inputTokenField.Type;
            switch(type)
            {
                case TokenType.Integer:
                    {
                        // The value is read before Match, because Match replaces the lookahead
                        // token.
                        Emitter.Ldc(((Token<int>) _inputTokenField).Value);
                        Match(_inputTokenField.Type);
                        if (_inputTokenField.Type == TokenType.Comma && acceptingCommaAsDecimalSymbol)
                        {
                            Match(TokenType.Comma);
                            // The integer part is already emitted; the fraction computed below is
                            // loaded and added to it.
                            var temp = ((Token<int>) _inputTokenField).Value;
                            var digits = ((Token<int>) _inputTokenField).Text.Length;
                            Match(_inputTokenField.Type);
                            var value = (double)temp;
                            // Dividing by ten once per digit after the comma turns them into a
                            // fraction. For example, "3,25" gives 25 -> 2.5 -> 0.25, and 3 + 0.25
                            // is emitted; "3,05" gives 5 -> 0.5 -> 0.05.
                            for (var digit = 0; digit < digits; digit++)
                                value /= 10;
                            Emitter.Ldc(value);
                            Emitter.Add();
                        }
                        break;
                    }
                case TokenType.Float:
                    {
                        Emitter.Ldc(((Token<double>) _inputTokenField).Value);
                        Match(_inputTokenField.Type);
                        break;
                    }
                case TokenType.String:
                    {
                        Emitter.Ldc(((Token<string>) _inputTokenField).Value);
                        Match(TokenType.String);
                        break;
                    }
                case TokenType.True:
                    {
                        Emitter.Ldc(true);
                        Match(TokenType.True);
                        break;
                    }
                case TokenType.False:
                    {
                        Emitter.Ldc(false);
                        Match(TokenType.False);
                        break;
                    }
                case TokenType.Identifier:
                    {
                        MethodCallOrAssignExpression();
                        break;
                    }
                case TokenType.LParen:
                    {
                        // Parentheses restart at Expression, so the full grammar applies inside
                        // them, subject to the parameter-list rule in ListExpression.
                        Match(TokenType.LParen);
                        Expression();
                        Match(TokenType.RParen);
                        break;
                    }
                case TokenType.Plus:
                case TokenType.Minus:
                    {
                        // Signs in primary position re-enter UnaryExpression, so --3 is -(-3),
                        // emitted as 3, -1, Mul, -1, Mul.
                        UnaryExpression();
                        break;
                    }
                case TokenType.Helper:
                    {
                        // The helper token's text goes to the emitter and the token is then
                        // consumed.
                        Emitter.Helper(((Token<string>)_inputTokenField).Value);
                        Match(TokenType.Helper);
                        break;
                    }             
            }
        }

        private void MethodCallOrAssignExpression()
        {
            // The name is read before Match advances past the identifier.
            var name = ((Token<string>)_inputTokenField).Value;
            Match(TokenType.Identifier);
            // The token after the identifier decides what this is: ( is a call with its argument
            // count, Assign an assignment, Macro a macro definition, Guard a guard chain, and
            // anything else a variable read.
            if(_inputTokenField.Type == TokenType.LParen)
            {
                Emitter.MethodCall(name,LoadParameterList());
            }
            else if(_inputTokenField.Type == TokenType.Assign)
            {
                Match(TokenType.Assign);
                // The right side is one ternary expression, so in x = a; b only a is assigned and
                // b becomes the next statement.
                TernaryExpression();
                Emitter.Set(name);
            }
            else if(_inputTokenField.Type == TokenType.Macro)
            {
                Match(TokenType.Macro);
                TernaryExpression();
                Emitter.Macro(name);
            }
            else if(_inputTokenField.Type == TokenType.Guard)
            {
                GuardExpression();
            }
            else Emitter.Get(name);
        }

        /// <summary>
        /// A depth counter rather than a flag. In f(g(x), y) it stays non-zero after g's list
        /// closes and returns to zero only when f's list ends.
        /// </summary>
        int gettingParameterList = 0;

        private int LoadParameterList()
        {
            var oldValue = acceptingCommaAsDecimalSymbol;
            acceptingCommaAsDecimalSymbol = false;

            gettingParameterList++;
            Match(TokenType.LParen);
            var count = 0;
            if (_inputTokenField.Type != TokenType.RParen)
            {
                ListExpression();
                count++;
                // Comma and semicolon both separate arguments: f(1,2;3) returns 3, and f() returns
                // 0 because the list is skipped.
                while (TryMatch(TokenType.Comma) || TryMatch(TokenType.Semicolon))
                {
                    ListExpression();
                    count++;
                }
            }
            Match(TokenType.RParen);            
            gettingParameterList--;
            acceptingCommaAsDecimalSymbol = oldValue;
           
            return count;
        }

        private void GuardExpression()
        {
            do
            {
            // Each guard clause is a Guard token, an optional relational operator, one ternary
            // expression, and a second one unless input has ended. The loop repeats while another
            // Guard follows.
            Match(TokenType.Guard);
            if (_inputTokenField.Type.IsRelationalOperator())
            {
                Match(_inputTokenField.Type);
            }
            TernaryExpression();
            if (_inputTokenField.Type != TokenType.EOP) TernaryExpression();
            } while (_inputTokenField.Type == TokenType.Guard);
        }

        #endregion
        #endregion

        #region Helper Methods

        private bool TryMatch(TokenType tokenType)
        {
            // Consumes the token only when its type matches; otherwise returns false and leaves
            // the lookahead unchanged.
            if (_inputTokenField.Type != tokenType) return false;
            Match(tokenType);
            return true;
        }

        private void Match(TokenType tokenType)
        {
            // Undefined acts as a wildcard that accepts any current token, and any other mismatch
            // throws. The first clause lets the priming call through while the current token is
            // still null.
            if ((tokenType != TokenType.Undefined || _inputTokenField != null) && (_inputTokenField.Type != tokenType && tokenType != TokenType.Undefined))
                throw new UnexpectedTokenException(_inputTokenField);
            // Past the last token the lookahead becomes Token.EOP, so reading beyond the end keeps
            // yielding EOP.
            _inputTokenField = _sourceEnumeratorField.MoveNext() ? _sourceEnumeratorField.Current : Token.EOP;
        }

        #endregion

        #region Implementation of IDisposable

        IEnumerator<Token> _sourceEnumeratorField;
        /// <summary>
        /// The single lookahead token that every rule inspects before consuming anything.
        /// </summary>
        Token _inputTokenField;

        public void Dispose()
        {
            _sourceEnumeratorField.Dispose();
        }

        #endregion
    }
}
