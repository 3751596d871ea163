using Kendo.Mvc.UI;
using Pelbefen.Web.ApiClient.Client;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Grid conversions of a list reply whose element type the compiler can read from the reply
    /// itself (ApiResponse&lt;List&lt;TX&gt;&gt;), so callers write response.ToDataSourceResult(dto => ...)
    /// without naming TX; each hands on to the ApiResponse&lt;T&gt; conversion of the same name.
    /// </summary>
    public static class ApiResponseDataSourceExtensions
    {
        public static DataSourceResult ToDataSourceResult<TX, TViewModel>(this ApiResponse<List<TX>> response, Func<TX, TViewModel> converter)
            => response.ToDataSourceResult<TX, TViewModel>(converter);

        public static Task<DataSourceResult> ToDataSourceResultAsync<TX, TViewModel>(this ApiResponse<List<TX>> response, Func<TX, Task<TViewModel>> converter)
            => response.ToDataSourceResultAsync<TX, TViewModel>(converter);
    }
}
