/*
 * Provides the read side of a REST resource client: one DTO by id, or a list with grid paging,
 * sorting, filtering and include options turned into query parameters. Every read appends the
 * instance's query object last, so includes and filters set through AddWith or by subclasses reach
 * all later requests. The remaining members pass settings through to the shared WebApiClient.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.ApiClient
{
    public class NewBaseReadClient<TDto, TQueryDto>
        where TDto : BaseDto
        where TQueryDto : DataQuery, new()
    {
        protected WebApiClient _client;
        protected string _routeUri;
        /// <summary>
        /// Created once per instance and never reset, so any value written into it persists across
        /// calls.
        /// </summary>
        protected TQueryDto _queryDto;

        public NewBaseReadClient(WebApiClient client, string routeUri)
        {
            _client = client;
            _routeUri = routeUri;
            _queryDto = new TQueryDto();
        }

        public virtual async Task<TDto> GetAsync(Guid id)
        {
            // Awaits the full response and returns it as TDto, which compiles only through a
            // conversion defined on ApiResponse<TDto>.
            return await GetWithResponseAsync(id);
        }

        public virtual async Task<ApiResponse<TDto>> GetWithResponseAsync(Guid id)
        {
            return await _client.GetAsync<TDto>($"{_routeUri}/{id}".SetQueryParams(_queryDto).ToString());
        }

        public virtual async Task<List<TDto>> GetAllAsync()
        {
            return await _client.GetAsync<List<TDto>>(_routeUri.SetQueryParams(_queryDto).ToString());
        }

        public virtual Task<ApiResponse<List<TDto>>> GetAllAsync(HttpRequest request, Dictionary<string, string> customUrlParameters)
        {
            // The base route is saved before the loop so the finally block can restore it even if
            // building the request throws. For example, {"status":"1"} gives api/x?status=1 for
            // this one call.
            var baseRouteUri = _routeUri;
            if (customUrlParameters != null)
            {
                foreach (var (name, value) in customUrlParameters)
                {
                    // This writes into _routeUri for this call only; the route is restored below.
                    _routeUri = _routeUri.SetQueryParam(name, value);
                }
            }
            try
            {
                // The inner overload builds its URL before returning the task, so restoring
                // _routeUri afterwards does not change the request.
                return GetAllAsync(request);
            }
            finally
            {
                _routeUri = baseRouteUri;
            }
        }

        public virtual Task<ApiResponse<List<TDto>>> GetAllAsync(HttpRequest request)
        {
            string routeUri = _routeUri;
            if (request.HasFormContentType)
            {
                // These values go on a local copy of the route, for this call only.
                routeUri = routeUri.SetQueryParams(new
                {
                    group = request.Form.TryGetValue("group", out var groupValues) ? groupValues.First() : null,
                    page = request.Form.TryGetValue("page", out var pageValues) ? pageValues.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSizeValues) ? pageSizeValues.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sortValues) ? sortValues.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filterValues) ? filterValues.First() : null
                });
            }
            if (request.Query.ContainsKey("customFilters"))
            {
                // Every customFilters value is kept, because Flurl writes a list as repeated
                // parameters with the same name.
                routeUri = routeUri.SetQueryParam("customFilters", request.Query["customFilters"].ToList());
            }
            return _client.GetAsync<List<TDto>>(routeUri.SetQueryParams(_queryDto).ToString());
        }

        public void SetAuthenticationToken(string authenticationToken)
        {
            _client.SetAuthenticationToken(authenticationToken);
        }

        public void SetBaseAddress(string address)
        {
            _client.SetBaseAddress(address);
        }

        public void AddWith(string with)
        {
            _queryDto.AddWith(with);
        }

        public void SetTimeout(TimeSpan timeout)
        {
            // HttpClient rejects timeout changes once it has sent its first request, so this must
            // run before any call.
            _client.httpClient.Timeout = timeout;
        }
    }
}
