using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Prilavel.RubyMath.Scanner
{
    /// <summary>
    /// Splits a formula (Scan) or a template (String) into tokens. Whitespace and comments are
    /// kept as tokens of the ToIgnore kinds; a character that starts no token becomes an
    /// Undefined token, which the parser reports.
    /// </summary>
    public class ExpressionScanner
    {
        private static readonly Dictionary<string, TokenType> Keywords = new Dictionary<string, TokenType>(StringComparer.InvariantCultureIgnoreCase)
        {
            {"if", TokenType.IfStatement},
            {"elsif", TokenType.ElsIfStatement},
            {"else", TokenType.ElseStatement},
            {"end", TokenType.EndStatement},
            {"def", TokenType.DefStatement},
            {"true", TokenType.True},
            {"false", TokenType.False},
            {"in", TokenType.In}
        };

        /// <summary>
        /// Two-character operators come first, so "==" is not read as two "=".
        /// </summary>
        private static readonly Dictionary<string, TokenType> Operators = new Dictionary<string, TokenType>
        {
            {"==", TokenType.Eq}, {"!=", TokenType.Neq}, {"<=", TokenType.Leq}, {">=", TokenType.Geq},
            {"&&", TokenType.And}, {"||", TokenType.Or}, {"=>", TokenType.Macro},
            {"+", TokenType.Plus}, {"-", TokenType.Minus}, {"*", TokenType.Times}, {"/", TokenType.Divide},
            {"%", TokenType.Mod}, {"^", TokenType.Pow}, {"(", TokenType.LParen}, {")", TokenType.RParen},
            {"[", TokenType.LBracket}, {"]", TokenType.RBracket}, {",", TokenType.Comma}, {";", TokenType.Semicolon},
            {":", TokenType.Colon}, {"?", TokenType.Then}, {"!", TokenType.Not}, {"=", TokenType.Assign},
            {"<", TokenType.Lt}, {">", TokenType.Gt}, {"|", TokenType.Guard}
        };

        public IEnumerable<Token> Scan(string source)
        {
            var tokens = new List<Token>();
            var i = 0;
            while (i < source.Length)
            {
                var c = source[i];
                var start = i;
                var helperEnd = HelperEnd(source, i);
                if (c.IsWhitespace())
                {
                    while (i < source.Length && source[i].IsWhitespace()) i++;
                    tokens.Add(new Token(TokenType.Whitespace));
                }
                else if (helperEnd > 0)
                {
                    i = helperEnd;
                    tokens.Add(new Token<string>(TokenType.Helper, source.Substring(start, i - start)));
                }
                else if (c == '#')
                {
                    // A comment runs to the end of the line.
                    while (i < source.Length && source[i] != '\n') i++;
                    tokens.Add(new Token(TokenType.Comment));
                }
                else if (c.IsDigit())
                {
                    while (i < source.Length && source[i].IsDigit()) i++;
                    if (i + 1 < source.Length && source[i] == '.' && source[i + 1].IsDigit())
                    {
                        i++;
                        while (i < source.Length && source[i].IsDigit()) i++;
                    }
                    var text = source.Substring(start, i - start);
                    int integer;
                    // "3,25" stays two integers: the parser reads the comma as the decimal mark.
                    tokens.Add(int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out integer)
                        ? (Token) new Token<int>(TokenType.Integer, integer, text)
                        : new Token<double>(TokenType.Float, double.Parse(text, CultureInfo.InvariantCulture)));
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < source.Length && (source[i].IsLetterOrDigit() || source[i] == '_')) i++;
                    var name = source.Substring(start, i - start);
                    TokenType keyword;
                    tokens.Add(Keywords.TryGetValue(name, out keyword) ? new Token(keyword) : new Token<string>(TokenType.Identifier, name));
                }
                else if ((c == '\'' || c == '"') && source.IndexOf(c, i + 1) > 0)
                {
                    i = source.IndexOf(c, i + 1) + 1;
                    tokens.Add(new Token<string>(TokenType.String, source.Substring(start + 1, i - start - 2)));
                }
                else
                {
                    TokenType type;
                    var length = i + 1 < source.Length && Operators.ContainsKey(source.Substring(i, 2)) ? 2 : 1;
                    var op = source.Substring(i, length);
                    i += length;
                    tokens.Add(Operators.TryGetValue(op, out type) ? new Token(type) : new Token<string>(TokenType.Undefined, op));
                }
            }
            return tokens;
        }

        /// <summary>
        /// Reads a template: its text becomes string tokens, each "@( formula )" the tokens of
        /// the formula in parentheses, and each helper a helper token, all joined by Concat. The
        /// delimiter quotes strings inside a formula, so that a ")" in them does not close it.
        /// </summary>
        public IEnumerable<Token> String(string source, char delimiter)
        {
            var tokens = new List<Token>();
            var text = new StringBuilder();
            var i = 0;
            while (i < source.Length)
            {
                var helperEnd = HelperEnd(source, i);
                var formulaEnd = source[i] == '@' && i + 1 < source.Length && source[i + 1] == '(' ? FormulaEnd(source, i + 1, delimiter) : -1;
                if (helperEnd < 0 && formulaEnd < 0)
                {
                    text.Append(source[i++]);
                    continue;
                }
                AddText(tokens, text);
                if (formulaEnd > 0)
                {
                    AddPart(tokens, Scan(source.Substring(i + 1, formulaEnd - i - 1)));
                    i = formulaEnd;
                }
                else
                {
                    AddPart(tokens, new[] {new Token<string>(TokenType.Helper, source.Substring(i, helperEnd - i))});
                    i = helperEnd;
                }
            }
            AddText(tokens, text);
            if (tokens.Count == 0) tokens.Add(new Token<string>(TokenType.String, string.Empty));
            return tokens;
        }

        private static void AddText(List<Token> tokens, StringBuilder text)
        {
            if (text.Length == 0) return;
            AddPart(tokens, new[] {new Token<string>(TokenType.String, text.ToString())});
            text.Clear();
        }

        private static void AddPart(List<Token> tokens, IEnumerable<Token> part)
        {
            if (tokens.Count > 0) tokens.Add(new Token(TokenType.Concat));
            tokens.AddRange(part);
        }

        /// <summary>
        /// The index after the helper that starts at start ("$name$", "{text}" or "#%name%#"), or
        /// -1 when none starts there.
        /// </summary>
        private static int HelperEnd(string source, int start)
        {
            if (string.CompareOrdinal(source, start, "#%", 0, 2) == 0)
            {
                var end = source.IndexOf("%#", start + 2, StringComparison.Ordinal);
                return end < 0 ? -1 : end + 2;
            }
            if (source[start] == '$')
            {
                var end = source.IndexOf('$', start + 1);
                return end < 0 ? -1 : end + 1;
            }
            if (source[start] == '{')
            {
                var depth = 0;
                for (var i = start; i < source.Length; i++)
                {
                    if (source[i] == '{') depth++;
                    if (source[i] == '}' && --depth == 0) return i + 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// The index after the parenthesis that closes the one at start; the end of the text when
        /// none does, so that the parser reports the missing one.
        /// </summary>
        private static int FormulaEnd(string source, int start, char delimiter)
        {
            var depth = 0;
            var quoted = false;
            for (var i = start; i < source.Length; i++)
            {
                if (source[i] == delimiter) quoted = !quoted;
                if (quoted) continue;
                if (source[i] == '(') depth++;
                if (source[i] == ')' && --depth == 0) return i + 1;
            }
            return source.Length;
        }
    }
}
