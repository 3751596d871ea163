using System;

namespace Pelbefen.Shared.Exceptions
{
    /// <summary>
    /// Represents a base exception that is thrown in scenario of a HTTP error.
    /// </summary>
    public class HttpException : Exception
    {
        /// <summary>
        /// Creates a new instance of the exception that is thrown as a result of a HTTP error.
        /// </summary>
        /// <param name="messsage">A message that describes the error.</param>
        public HttpException(string messsage)
            : base(messsage)
        { }
    }
}
