using System.Net;

namespace SelroLin.Application.Extensions;

internal static class ExceptionExtensions
{
    /// <summary>
    ///     Check if SAS token is expired based on response status code
    /// </summary>
    /// <param name="exception"></param>
    /// <returns></returns>
    public static bool IsSasExpiredException(this Exception exception)
    {
        if (exception.InnerException is WebException)
        {
            var webExc = exception.InnerException as WebException;

            if (webExc.Status == WebExceptionStatus.ProtocolError)
            {
                // ProtocolError means a response was received, so Response can be cast to
                // HttpWebResponse.
                var httpResponse = (HttpWebResponse)webExc.Response;

                if (httpResponse.StatusCode == HttpStatusCode.Forbidden)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
