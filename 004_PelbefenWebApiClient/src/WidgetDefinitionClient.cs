/*
 * Calls the widget-definition endpoints under api/core/widgetDefinitions through a generic base
 * client typed with this area's DTO, create, update and list-query types. The two list methods
 * take different paths: one writes its filters into the base class's shared query object and
 * delegates with the incoming HTTP request, while the other builds its own query object and calls
 * the GetAllForList route directly.
 */
using Microsoft.AspNetCore.Http;
using Flurl;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.WidgetDefinition;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Commands;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Queries;

namespace Pelbefen.Web.ApiClient;

public class WidgetDefinitionClient : NewBaseClient<WidgetDefinitionDto, CreateWidgetDefinitionCommand, UpdateWidgetDefinitionCommand, GetWidgetDefinitionListQuery>
{
    public WidgetDefinitionClient(WebApiClient apiClient) : base(apiClient, "api/core/widgetDefinitions")
    {
    }

    public virtual Task<ApiResponse<List<WidgetDefinitionDto>>> GetAllAsync(HttpRequest request, MHModule? module, Guid? systemTypeCode, Guid? excludeDashboardId, string? widgetType = null)
    {
        // Each call assigns all four filters on the inherited _queryDto, so a null here replaces
        // whatever an earlier call on the same instance left there, before delegating to the base
        // overload that takes only the request.
        _queryDto.Module = module;
        _queryDto.SystemTypeCode = systemTypeCode;
        _queryDto.WidgetType = widgetType;
        _queryDto.ExcludeDashboardId = excludeDashboardId;
        return GetAllAsync(request);
    }

    public async Task<ApiResponse<List<WidgetDefinitionListDto>>> GetAllForListAsync(MHModule? module, Guid? systemTypeCode, Guid? excludeDashboardId, string? widgetType = null)
    {
        var query = new GetWidgetDefinitionListInlineListQuery
        {
            Module = module,
            SystemTypeCode = systemTypeCode,
            WidgetType = widgetType,
            ExcludeDashboardId = excludeDashboardId
        };

        var url = _routeUri + "/GetAllForList";
        // NullValueHandling.Remove drops null filters from the query string, so with only
        // widgetType set to "chart" the URL ends in GetAllForList?WidgetType=chart instead of
        // carrying empty Module or SystemTypeCode parameters.
        return await _client.GetAsync<List<WidgetDefinitionListDto>>(url.SetQueryParams(query, NullValueHandling.Remove).ToString());
    }
}
