/*
 * Exception that forwards its message and optional inner exception to the base class.
 */
using System;

namespace SelroLin.Application.Exceptions
{
    public class CustomException : Exception
    {
        public CustomException (string message, Exception ex = null) : base(message, ex)
        {
            
        }
    }
}
