using System;

namespace Prilavel.RubyMath.Exceptions
{
    /// <summary>
    /// A formula or template that does not parse or build; the message names it, and the inner
    /// exception tells why.
    /// </summary>
    [Serializable]
    public class FailedToCompileOrResolveException : Exception
    {
        public FailedToCompileOrResolveException(string expression, Exception innerException)
            : base(string.Format("Failed to compile or resolve \"{0}\": {1}", expression, innerException.Message), innerException)
        {
        }
    }
}
