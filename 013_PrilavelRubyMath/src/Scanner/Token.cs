namespace Prilavel.RubyMath.Scanner
{
    public class Token
    {
        /// <summary>
        /// Stands after the last token of the input.
        /// </summary>
        public static readonly Token EOP = new Token(TokenType.EOP);

        public Token(TokenType type)
        {
            Type = type;
        }

        public TokenType Type { get; private set; }

        public override string ToString()
        {
            return Type.ToString();
        }
    }

    /// <summary>
    /// A token that carries its value: the number, the text without quotes, the name, or the
    /// helper with its brackets.
    /// </summary>
    public class Token<T> : Token
    {
        public Token(TokenType type, T value, string text = null) : base(type)
        {
            Value = value;
            Text = text;
        }

        public T Value { get; private set; }

        /// <summary>
        /// The digits of a number as written, so that the parser keeps the leading zeros after a
        /// decimal comma.
        /// </summary>
        public string Text { get; private set; }

        public override string ToString()
        {
            return string.Format("{0} '{1}'", Type, Value);
        }
    }
}
