/*
 * Gathers a data-source grid request's grouping, paging, sorting, filter and pagination-mode
 * values into one string-valued object that later code turns into API query parameters. The values
 * come from either the posted form or the query string. Only the first value of each key is kept,
 * and a missing key leaves its property null.
 */
using System.Linq;
using System.Net.Http;


namespace Pelbefen.Web.ApiClient.Extensions
{
    public static class HttpRequestExtensions
    {
        public static DataSourceRequestQueryParams GetDataSourceRequestAsQueryParams(this Microsoft.AspNetCore.Http.HttpRequest request)
        {
            // Form posts take group, page, pageSize, sort and filter from the form body, but
            // paginationMode is read from the query string in both branches.
            if (request.HasFormContentType)
            {
                return new DataSourceRequestQueryParams()
                {
                    group = request.Form.TryGetValue("group", out var gFormArray) ? gFormArray.First() : null,
                    page = request.Form.TryGetValue("page", out var pFormArray) ? pFormArray.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var psFormArray) ? psFormArray.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sFormArray) ? sFormArray.First() : null,
                    filter = request.Form.TryGetValue("filter", out var fFormArray) ? fFormArray.First() : null,
                    paginationMode = request.Query.TryGetValue("paginationMode", out var pmFormArray) ? pmFormArray.First() : null
                };
            }
            // Non-form requests, such as GET, read all six values from the query string.
            return new DataSourceRequestQueryParams()
            {
                group = request.Query.TryGetValue("group", out var gArray) ? gArray.First() : null,
                page = request.Query.TryGetValue("page", out var pArray) ? pArray.First() : null,
                pageSize = request.Query.TryGetValue("pageSize", out var psArray) ? psArray.First() : null,
                sort = request.Query.TryGetValue("sort", out var sArray) ? sArray.First() : null,
                filter = request.Query.TryGetValue("filter", out var fArray) ? fArray.First() : null,
                paginationMode = request.Query.TryGetValue("paginationMode", out var pmArray) ? pmArray.First() : null
            };
        }
    }


    public class DataSourceRequestQueryParams
    {
        public string? group { get; set; }
        public string? page { get; set; }
        public string? pageSize { get; set; }
        public string? sort { get; set; }
        public string? filter { get; set; }
        public string? paginationMode { get; set; }
        public void NextPage()
        {
            // page must hold an integer string, so "3" becomes "4"; a null or non-numeric page
            // makes int.Parse throw.
            page = (int.Parse(page)+1).ToString();
        }
    }
}
