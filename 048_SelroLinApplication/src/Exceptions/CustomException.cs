/*
 * Exception carrying a typed enum error code: it passes the code's name and the inner exception to
 * the base constructor, then keeps both on its own properties.
 */
namespace SelroLin.Application.Exceptions;

public class CustomException<T> : CustomException where T : Enum, IConvertible
{
    /// <summary>
    ///     Error code from CustomException
    /// </summary>
    public T ErrorCode { get; private set; }
    public Exception Exception { get; }

    public CustomException(T errorCode, Exception exception) : base(errorCode.ToString(), exception)
    {
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException("Not an enum");
        }

        ErrorCode = errorCode;
        Exception = exception;
    }
}
