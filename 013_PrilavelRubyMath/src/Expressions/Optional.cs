namespace Prilavel.RubyMath.Expressions
{
    /// <summary>
    /// A "{...}" part of a template: its text, or nothing when it cannot be resolved.
    /// </summary>
    public class Optional : UnaryExpression<string, string>
    {
        private Optional(IExpression<string> child) : base(child, New)
        {
        }

        public override string GetResult(IContext context)
        {
            try
            {
                return Child.GetResult(context);
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }

        public static IExpression<string> New(IExpression<string> child)
        {
            // A constant text can always be resolved.
            if (child is Constant<string>) return child;
            return new Optional(child);
        }

        public override string ToString()
        {
            return Child is Concat ? "{" + Child + "}" : "{@(" + Child + ")}";
        }
    }
}
