// Stands in for FastReport.Web's UseFastReport: serves the designer's save request
// (POST /_fr/designer.saveReport?reportId=..&fileName=..) by handing the posted template to the
// web report's Designer.SaveMethod and answering with what it returns.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace FastReport.Web;

public static class FastReportMiddlewareExtensions
{
    public static IApplicationBuilder UseFastReport(this IApplicationBuilder app)
    {
        return app.Use(async (context, next) =>
        {
            if (!HttpMethods.IsPost(context.Request.Method) || !context.Request.Path.Equals("/_fr/designer.saveReport", StringComparison.OrdinalIgnoreCase))
            {
                await next();
                return;
            }

            string reportId = context.Request.Query["reportId"];
            WebReport webReport = WebReport.Find(reportId);
            if (webReport?.Designer.SaveMethod == null)
            {
                context.Response.StatusCode = StatusCodes.Status404NotFound;
                return;
            }

            using var reader = new StreamReader(context.Request.Body);
            string content = await reader.ReadToEndAsync();
            string fileName = context.Request.Query["fileName"];
            string answer = webReport.Designer.SaveMethod(reportId, fileName, content);
            context.Response.ContentType = "text/plain; charset=utf-8";
            await context.Response.WriteAsync(answer ?? "");
        });
    }
}
