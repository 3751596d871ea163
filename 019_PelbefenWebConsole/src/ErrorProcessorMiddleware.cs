/*
 * Turns ApiError exceptions thrown further down the pipeline into HTTP responses. Requests whose
 * path matches the stylesheet, script or icon pattern pass through without this handling.
 */
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO;
using System.Net;
using System.Text.RegularExpressions;

namespace Pelbefen.Web.Console
{

    public class ErrorProcessorMiddleware
    {
        private readonly RequestDelegate _nextMiddleware;

        public ErrorProcessorMiddleware(RequestDelegate nextMiddleware)
        {
            _nextMiddleware = nextMiddleware;
        }

        public async Task Invoke(HttpContext context)
        {
            var path = context.Request.Path;
            // Only non-asset paths are wrapped in the try block; for example, a request for
            // /site.css takes the else branch, and any error it throws is not handled here.
            if (!Regex.IsMatch(path, @"(.css$)|(.js$)|(.ico$)"))
            {
                try
                {
                    await _nextMiddleware(context);
                }
                catch (ApiError ex)
                {
                    // The handler receives the ApiError carried in the exception's Error property;
                    // exceptions of other types are not caught and keep propagating.
                    await HandleExceptionAsync(context, ex.Error);
                }
            }
            else
            {
                await _nextMiddleware(context);
            }
        }

        private async Task HandleExceptionAsync(HttpContext context, ApiError ex)
        {
            // A 401 redirects to the logoff action and writes no body.
            if (ex.StatusCode == HttpStatusCode.Unauthorized)
            {
                context.Response.Redirect("/Account/Logoff");
                return;
            }
            context.Response.ContentType = "application/json";
            // A 403 is reported to the client as 500; every other status passes through unchanged,
            // so a 404 stays 404. The body is the error's Description, written as is.
            context.Response.StatusCode = ex.StatusCode == HttpStatusCode.Forbidden ? (int)HttpStatusCode.InternalServerError : (int)ex.StatusCode;

           
            await context.Response.WriteAsync(ex.Description);

            return;
        }
    }
}
