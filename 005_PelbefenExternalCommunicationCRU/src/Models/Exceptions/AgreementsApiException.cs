/*
 * Raised when the agreements API answers with a non-success status. The message gives only the
 * numeric code, so 404 gives "Agreement API returned 404", while the raw body stays in
 * ResponseContent.
 */
using System;
using System.Net;

namespace Pelbefen.ExternalCommunication.CRU.Models.Exceptions
{
    public sealed class AgreementsApiException : Exception
    {
        public HttpStatusCode StatusCode { get; }
        public string ResponseContent { get; }

        public AgreementsApiException(
            HttpStatusCode statusCode,
            string responseContent)
            : base($"Agreement API returned {(int)statusCode}")
        {
            StatusCode = statusCode;
            ResponseContent = responseContent;
        }
    }
}
