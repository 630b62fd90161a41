using System;

namespace Prilavel.RubyMath.Scanner
{
    /// <summary>
    /// One bit per kind of token, so that sets of kinds (ToIgnore, the operator groups) are
    /// masks.
    /// </summary>
    [Flags]
    public enum TokenType : long
    {
        Undefined = 0,
        EOP = 1L << 0,
        Identifier = 1L << 1,
        Integer = 1L << 2,
        Float = 1L << 3,
        String = 1L << 4,
        Helper = 1L << 5,
        True = 1L << 6,
        False = 1L << 7,
        Plus = 1L << 8,
        Minus = 1L << 9,
        Times = 1L << 10,
        Divide = 1L << 11,
        Mod = 1L << 12,
        Pow = 1L << 13,
        Concat = 1L << 14,
        Lt = 1L << 15,
        Leq = 1L << 16,
        Gt = 1L << 17,
        Geq = 1L << 18,
        Eq = 1L << 19,
        Neq = 1L << 20,
        In = 1L << 21,
        Not = 1L << 22,
        And = 1L << 23,
        Or = 1L << 24,
        Then = 1L << 25,
        Colon = 1L << 26,
        Assign = 1L << 27,
        Macro = 1L << 28,
        Guard = 1L << 29,
        LParen = 1L << 30,
        RParen = 1L << 31,
        LBracket = 1L << 32,
        RBracket = 1L << 33,
        Comma = 1L << 34,
        Semicolon = 1L << 35,
        IfStatement = 1L << 36,
        ElsIfStatement = 1L << 37,
        ElseStatement = 1L << 38,
        EndStatement = 1L << 39,
        DefStatement = 1L << 40,
        Whitespace = 1L << 41,
        Comment = 1L << 42,
        ToIgnore = Whitespace | Comment
    }

    public static class TokenTypeExtensions
    {
        public static bool NotContains(this TokenType set, TokenType type)
        {
            return (set & type) == 0;
        }

        /// <summary>
        /// The kinds that can open an operand.
        /// </summary>
        public static bool IsStartSymbol(this TokenType type)
        {
            return !(TokenType.Identifier | TokenType.Integer | TokenType.Float | TokenType.String | TokenType.Helper |
                     TokenType.True | TokenType.False | TokenType.LParen | TokenType.Not | TokenType.Minus | TokenType.Plus).NotContains(type);
        }

        public static bool IsEqualityOperator(this TokenType type)
        {
            return !(TokenType.Eq | TokenType.Neq | TokenType.In).NotContains(type);
        }

        public static bool IsRelationalOperator(this TokenType type)
        {
            return !(TokenType.Lt | TokenType.Leq | TokenType.Gt | TokenType.Geq).NotContains(type);
        }

        /// <summary>
        /// Concat joins the parts of a template at the level of + and -.
        /// </summary>
        public static bool IsAdditiveOperator(this TokenType type)
        {
            return !(TokenType.Plus | TokenType.Minus | TokenType.Concat).NotContains(type);
        }

        public static bool IsMultiplicativeOperator(this TokenType type)
        {
            return !(TokenType.Times | TokenType.Divide | TokenType.Mod).NotContains(type);
        }
    }
}
