using System.Net;

namespace Pelbefen.Web.Console
{
    /// <summary>
    /// A failed call to Web.API, carrying the status the API answered with; ErrorProcessorMiddleware
    /// turns it into a sign-out (401) or an error response.
    /// </summary>
    public class ApiError : Exception
    {
        public ApiError(HttpStatusCode statusCode, string description) : base(description)
        {
            StatusCode = statusCode;
            Description = description;
        }

        public HttpStatusCode StatusCode { get; }

        public string Description { get; }

        public ApiError Error => this;
    }
}
