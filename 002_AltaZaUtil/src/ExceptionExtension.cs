/*
 * Extracts the HTTP status code from a WebException, or returns -1 when the failure was not a
 * protocol error or carried no HTTP response.
 */
using System.Net;

namespace AltaZa.Util
{
    public static class ExceptionExtension
    {
        public const int NoHttpResponseStatusCode = -1;

        public static int GetHttpResponseStatusCode(this WebException ex)
        {
            if (ex.Status == WebExceptionStatus.ProtocolError)
            {
                var response = ex.Response as HttpWebResponse;
                if (response != null)
                    return (int) response.StatusCode;
            }

            return NoHttpResponseStatusCode;
        }
    }
}
