namespace Pelbefen.Shared.Exceptions
{
    public class HttpConflictException : HttpException
    {
        /// <summary>
        /// Creates a new instance of the exception that is thrown when conflict occurs.
        /// </summary>
        /// <param name="messsage">A message that describes the error.</param>
        public HttpConflictException(string messsage)
            : base(messsage)
        {
            // HResult carries the HTTP status code 409 instead of a Windows error code.
            HResult = 409; /* HTTP 409 Conflict */
        }
    }
}
