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
        public Token(TokenType type, T value) : base(type)
        {
            Value = value;
        }

        public T Value { get; private set; }

        public override string ToString()
        {
            return string.Format("{0} '{1}'", Type, Value);
        }
    }
}
