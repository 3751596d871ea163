namespace Pelbefen.Shared.Exceptions
{
    public class HttpNotFoundException : HttpException
    {
        /// <summary>
        /// Creates a new instance of the exception that is thrown when a requested entity is not found.
        /// </summary>
        /// <param name="messsage">A message that describes the error.</param>
        public HttpNotFoundException(string messsage)
            : base(messsage)
        {
            // HResult carries the HTTP status code 404 instead of a Windows error code.
            HResult = 404; /* HTTP 404 Not Found */
        }
    }
}
