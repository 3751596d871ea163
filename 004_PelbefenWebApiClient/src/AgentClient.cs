/*
 * Builds and sends read requests for the agents inventory API, plus one assign call and one delete
 * call. Many list methods copy the grid's group, page, pageSize, sort and filter values from the
 * posted form into the query string. They then append the public properties of a query DTO, send a
 * GET through the shared WebApiClient, and return its ApiResponse unchanged. The With methods pass
 * navigation names to the inherited AddWith and return the same instance, so calls can be chained.
 * Null parameters are dropped by Flurl's NullValueHandling.Remove, so only values that are set
 * reach the server.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification.Queries;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;


namespace Pelbefen.Web.ApiClient;

/// <summary>
/// Typed read client for AgentDto with GetAgentQuery; the methods below append action names such as
/// GetWindowsAgentList to the inherited _routeUri.
/// </summary>
public class AgentClient : NewBaseReadClient<AgentDto, GetAgentQuery>
{
    /// <summary>
    /// Passes the Agents route to the base; RemoveMobileAgent is the one method here that builds a
    /// different route.
    /// </summary>
    public AgentClient(WebApiClient client) : base(client, "api/AgentsInventory/Agents")
    {
    }

    public AgentClient WithConfigurationGroup()
    {
        // Every With method follows this pattern: one name goes to AddWith, then this is returned
        // for chaining, e.g. client.WithAsset().WithUsedBy().
        AddWith("ConfigurationGroup");
        return this;
    }

    public AgentClient WithHasConfigurationOverrides()
    {
        AddWith("HasConfigurationOverrides");
        return this;
    }

    public AgentClient WithAsset()
    {
        AddWith("Asset");
        return this;
    }

    public AgentClient WithUsedBy()
    {
        AddWith("UsedBy");
        return this;
    }

    public AgentClient WithLocationStructure()
    {
        // The dotted name points to LocationStructure under Asset, one level deeper than what
        // WithAsset adds.
        AddWith("Asset.LocationStructure");
        return this;
    }

    public AgentClient WithOrganizationalStucture()
    {
        AddWith("OrganizationalStructure");
        return this;
    }

    public AgentClient WithOrganization()
    {
        // Dotted name for Organization nested under OrganizationalStructure;
        // WithOrganizationalStucture adds only the outer level.
        AddWith("OrganizationalStructure.Organization");
        return this;
    }

    public AgentClient WithAgentTypes()
    {
        AddWith("AgentType");
        return this;
    }

    public AgentClient WithLastMobileDeviceLocation()
    {
        AddWith("LastMobileDeviceLocation");
        return this;
    }

    public AgentClient WithMobileDeviceConnectivity()
    {
        AddWith("MobileDeviceConnectivity");
        return this;
    }

    public AgentClient WithMobileDeviceBatteryState()
    {
        // The method name says BatteryState, but the include name sent is
        // LastMobileDeviceBatteryState.
        AddWith("LastMobileDeviceBatteryState");
        return this;
    }

    public async Task<ApiResponse<List<AgentDto>>> GetAndroidAgentListQuery(HttpRequest request)
    {
        // UsedBy is added to this per-call query object, not through the client's own AddWith, so
        // it is sent whatever With calls were made.
        var agentsListQuery = new GetAndroidAgentListQuery();
        agentsListQuery.AddWith("UsedBy");
        // Only the first value of each form key is forwarded, and absent keys become null and are
        // removed. For example, a form with page=2 and pageSize=20 yields
        // GetAndroidAgentList?page=2&pageSize=20. Reading request.Form needs a form content type;
        // ASP.NET Core throws otherwise.
        var uri = $"{_routeUri}/GetAndroidAgentList".SetQueryParams(new
        {
            group = request.Form.TryGetValue("group", out var groupValues)
                ? groupValues.First()
                : null,
            page = request.Form.TryGetValue("page", out var pageValues)
                ? pageValues.First()
                : null,
            pageSize = request.Form.TryGetValue("pageSize", out var pageSizeValues)
                ? pageSizeValues.First()
                : null,
            sort = request.Form.TryGetValue("sort", out var sortValues)
                ? sortValues.First()
                : null,
            filter = request.Form.TryGetValue("filter", out var filterValues)
                ? filterValues.First()
                : null,
        }, Flurl.NullValueHandling.Remove);

        // The second SetQueryParams appends the DTO's non-null public properties to the same URL,
        // so grid paging and the DTO filters travel in one GET.
        var response = await _client.GetAsync<List<AgentDto>>(uri.SetQueryParams(agentsListQuery,
            Flurl.NullValueHandling.Remove));
        return response;
    }
    /// <summary>
    /// Same form handling as the Android list, but the caller builds and owns the query DTO,
    /// including any includes on it.
    /// </summary>
    public async Task<ApiResponse<List<AgentDto>>> GetWindowsAgentList(HttpRequest request,
        GetWindowsAgentListQuery query)
    {
        var uri = $"{_routeUri}/GetWindowsAgentList".SetQueryParams(new
        {
            group = request.Form.TryGetValue("group", out var groupValues)
                ? groupValues.First()
                : null,
            page = request.Form.TryGetValue("page", out var pageValues)
                ? pageValues.First()
                : null,
            pageSize = request.Form.TryGetValue("pageSize", out var pageSizeValues)
                ? pageSizeValues.First()
                : null,
            sort = request.Form.TryGetValue("sort", out var sortValues)
                ? sortValues.First()
                : null,
            filter = request.Form.TryGetValue("filter", out var filterValues)
                ? filterValues.First()
                : null,
        }, Flurl.NullValueHandling.Remove);
        var response = await _client.GetAsync<List<AgentDto>>(uri.SetQueryParams(query,
            Flurl.NullValueHandling.Remove));
        return response;
    }

    /// <summary>
    /// Overload without a request: only the DTO's properties form the query string, so no grid
    /// paging, sorting or filtering comes from a form.
    /// </summary>
    public async Task<ApiResponse<List<AgentDto>>> GetWindowsAgentList(
        GetWindowsAgentListQuery query)
    {
        var uri = $"{_routeUri}/GetWindowsAgentList";

        var response = await _client.GetAsync<List<AgentDto>>(uri.SetQueryParams(query,
            Flurl.NullValueHandling.Remove));
        return response;
    }

    /// <summary>
    /// Paging comes from the GetDataSourceRequestAsQueryParams extension instead of reading form
    /// keys here; the DTO is a fresh default instance, so only its non-null default properties are
    /// added.
    /// </summary>
    public async Task<ApiResponse<List<AgentListInlineDto>>> GetAllWindowsAgentForList(HttpRequest request)
    {
        var listQuery = new GetWindowsAgentListInlineListQuery();

        var uri = $"{_routeUri}/GetAllWindowsAgentForList"
            .SetQueryParams(request.GetDataSourceRequestAsQueryParams(),
                Flurl.NullValueHandling.Remove);
        var response = await _client.GetAsync<List<AgentListInlineDto>>(uri.SetQueryParams(listQuery,
            Flurl.NullValueHandling.Remove));
        return response;
    }

    public async Task<ApiResponse<List<AgentGridInlineDto>>> GetWindowsAgentForGrid(HttpRequest request,
        GetWindowsAgentGridInlineListQuery query)
    {
        var uri = $"{_routeUri}/GetWindowsAgentGridInlineList".SetQueryParams(new
        {
            group = request.Form.TryGetValue("group", out var groupValues)
                ? groupValues.First()
                : null,
            page = request.Form.TryGetValue("page", out var pageValues)
                ? pageValues.First()
                : null,
            pageSize = request.Form.TryGetValue("pageSize", out var pageSizeValues)
                ? pageSizeValues.First()
                : null,
            sort = request.Form.TryGetValue("sort", out var sortValues)
                ? sortValues.First()
                : null,
            filter = request.Form.TryGetValue("filter", out var filterValues)
                ? filterValues.First()
                : null,
        }, Flurl.NullValueHandling.Remove);

        // viewDefinitionId is read from the URL query, not the form. It stays null when the key is
        // absent, empty or not a GUID; e.g. ?viewDefinitionId=abc leaves it null, and it is then
        // dropped from the outgoing URL.
        Guid? viewDefinitionId = null;
        if (request.Query.ContainsKey("viewDefinitionId"))
        {
            // Casting StringValues with no values gives null, which ?? turns into an empty string
            // so IsGuid gets a non-null argument.
            var viewIdValue = (string?)request.Query["viewDefinitionId"] ?? "";
            if (viewIdValue.IsGuid())
            {
                viewDefinitionId = new Guid(viewIdValue);
            }
        }

        // Assigned in every case, so any ViewDefinitionId the caller set on query is replaced,
        // even by null.
        query.ViewDefinitionId = viewDefinitionId;
        var response =
            await _client.GetAsync<List<AgentGridInlineDto>>(uri.SetQueryParams(query,
                Flurl.NullValueHandling.Remove));
        return response;
    }

    public async Task<ApiResponse<List<AgentDto>>> GetWindowsAgentListByConfigurationGroupId(HttpRequest request,
        Guid? configurationGroupId = null)
    {
        // FilterByConfigurationGroup is always true here. When configurationGroupId is null, only
        // the flag is sent, because Remove drops the null id.
        var agentListByConfigurationQuery = new GetWindowsAgentListQuery
        {
            ConfigurationGroupId = configurationGroupId,
            FilterByConfigurationGroup = true
        };
        var uri = $"{_routeUri}/GetWindowsAgentList".SetQueryParams(new
        {
            group = request.Form.TryGetValue("group", out var groupValues)
                ? groupValues.First()
                : null,
            page = request.Form.TryGetValue("page", out var pageValues)
                ? pageValues.First()
                : null,
            pageSize = request.Form.TryGetValue("pageSize", out var pageSizeValues)
                ? pageSizeValues.First()
                : null,
            sort = request.Form.TryGetValue("sort", out var sortValues)
                ? sortValues.First()
                : null,
            filter = request.Form.TryGetValue("filter", out var filterValues)
                ? filterValues.First()
                : null,
        }, Flurl.NullValueHandling.Remove);
        var response = await _client.GetAsync<List<AgentDto>>(uri.SetQueryParams(agentListByConfigurationQuery,
            Flurl.NullValueHandling.Remove));
        return response;
    }

    public async Task<ApiResponse<List<ReportDataDto>>> GetReportData(HttpRequest request,
        string categoryField, string field, AggregateFunctionType type, string metricsItem, string condition,
        double? conditionValue, ChartReportModule? module)
    {
        // Chart arguments are copied onto the query. conditionValue and module are nullable and
        // disappear from the URL when null; string arguments are left out only when they are null.
        var getAgentReportDataListQuery = new GetAgentReportDataListQuery
        {
            ChartCategoryField = categoryField,
            ChartField = field,
            Type = type,
            Condition = condition,
            ConditionValue = conditionValue,
            MetricsItem = metricsItem,
            Module = module
        };
        // AgentType is included on the report query itself, not through the client's AddWith.
        getAgentReportDataListQuery.AddWith("AgentType");
        var uri = $"{_routeUri}/GetReportData".SetQueryParams(new
        {
            group = request.Form.TryGetValue("group", out var groupValues)
                ? groupValues.First()
                : null,
            page = request.Form.TryGetValue("page", out var pageValues)
                ? pageValues.First()
                : null,
            pageSize = request.Form.TryGetValue("pageSize", out var pageSizeValues)
                ? pageSizeValues.First()
                : null,
            sort = request.Form.TryGetValue("sort", out var sortValues)
                ? sortValues.First()
                : null,
            filter = request.Form.TryGetValue("filter", out var filterValues)
                ? filterValues.First()
                : null,
        }, Flurl.NullValueHandling.Remove);

        var response =
            await _client.GetAsync<List<ReportDataDto>>(uri.SetQueryParams(getAgentReportDataListQuery,
                Flurl.NullValueHandling.Remove));
        return response;
    }

    /// <summary>
    /// request is optional. When it is null no form is read, so this can be called without an HTTP
    /// request, and only the default query DTO's non-null properties are sent.
    /// </summary>
    public async Task<ApiResponse<List<AgentTypeDto>>> GetAgentTypes(HttpRequest? request = null)
    {
        var getAgentTypeListQuery = new GetAgentTypeListQuery();
        var uri = $"{_routeUri}/GetAgentTypes";
        if (request is not null)
        {
            uri = uri.SetQueryParams(new
            {
                group = request.Form.TryGetValue("group", out var groupValues)
                    ? groupValues.First()
                    : null,
                page = request.Form.TryGetValue("page", out var pageValues)
                    ? pageValues.First()
                    : null,
                pageSize = request.Form.TryGetValue("pageSize", out var pageSizeValues)
                    ? pageSizeValues.First()
                    : null,
                sort = request.Form.TryGetValue("sort", out var sortValues)
                    ? sortValues.First()
                    : null,
                filter = request.Form.TryGetValue("filter", out var filterValues)
                    ? filterValues.First()
                    : null,
            }, Flurl.NullValueHandling.Remove);
        }

        var response =
            await _client.GetAsync<List<AgentTypeDto>>(uri.SetQueryParams(getAgentTypeListQuery,
                Flurl.NullValueHandling.Remove));
        return response;
    }

    public async Task<ApiResponse<List<MobileDeviceNotificationDto>>> GetMobileDeviceNotificationList(
        HttpRequest request, Guid agentId)
    {
        // AgentId is set on a fresh query, and no form paging values are added to the URL.
        var listQuery = new GetMobileDeviceNotificationListQuery();
        listQuery.AgentId = agentId;
        var uri = $"{_routeUri}/GetMobileDeviceNotificationList";

        var response =
            await _client.GetAsync<List<MobileDeviceNotificationDto>>(uri.SetQueryParams(listQuery,
                Flurl.NullValueHandling.Remove));
        return response;
    }

    public async Task<ApiResponse<List<MobileDeviceFileScanDto>>> GetMobileDeviceFileScanList(
        HttpRequest request, Guid scanId, Guid? agentId, string? searchPhrase)
    {
        // scanId is always sent; agentId and searchPhrase are left out of the URL when null.
        var listQuery = new GetMobileDeviceFileScanListQuery();
        listQuery.ScanId = scanId;
        listQuery.AgentId = agentId;
        listQuery.SearchPhrase = searchPhrase;
        var uri = $"{_routeUri}/GetMobileDeviceFileScanList".SetQueryParams(new
        {
            group = request.Form.TryGetValue("group", out var groupValues)
                ? groupValues.First()
                : null,
            page = request.Form.TryGetValue("page", out var pageValues)
                ? pageValues.First()
                : null,
            pageSize = request.Form.TryGetValue("pageSize", out var pageSizeValues)
                ? pageSizeValues.First()
                : null,
            sort = request.Form.TryGetValue("sort", out var sortValues)
                ? sortValues.First()
                : null,
            filter = request.Form.TryGetValue("filter", out var filterValues)
                ? filterValues.First()
                : null,
        }, Flurl.NullValueHandling.Remove);

        var response =
            await _client.GetAsync<List<MobileDeviceFileScanDto>>(uri.SetQueryParams(listQuery,
                Flurl.NullValueHandling.Remove));
        return response;
    }

    public async Task<ApiResponse<List<MobileDeviceBackupDto>>> GetMobileDeviceBackupList(
        HttpRequest request, Guid? agentId = null, int? backupType = null, string? searchPhrase = null)
    {
        // All three filters are optional. For example, agentId set with backupType and
        // searchPhrase null sends AgentId plus whatever form paging values exist.
        var listQuery = new GetMobileDeviceBackupListQuery();
        listQuery.AgentId = agentId;
        listQuery.BackupType = backupType;
        listQuery.SearchPhrase = searchPhrase;
        var uri = $"{_routeUri}/GetMobileDeviceBackupList".SetQueryParams(new
        {
            group = request.Form.TryGetValue("group", out var groupValues)
                ? groupValues.First()
                : null,
            page = request.Form.TryGetValue("page", out var pageValues)
                ? pageValues.First()
                : null,
            pageSize = request.Form.TryGetValue("pageSize", out var pageSizeValues)
                ? pageSizeValues.First()
                : null,
            sort = request.Form.TryGetValue("sort", out var sortValues)
                ? sortValues.First()
                : null,
            filter = request.Form.TryGetValue("filter", out var filterValues)
                ? filterValues.First()
                : null,
        }, Flurl.NullValueHandling.Remove);

        var response =
            await _client.GetAsync<List<MobileDeviceBackupDto>>(uri.SetQueryParams(listQuery,
                Flurl.NullValueHandling.Remove));
        return response;
    }

    /// <summary>
    /// Not async: the PostAsync task is returned directly, so the caller awaits the AgentDto it
    /// yields.
    /// </summary>
    public Task<ApiResponse<AgentDto>> AssignPerson(AssignPersonToAgentCommand command)
    {
        var agentResponse =
            _client.PostAsync<AgentDto>($"{_routeUri}/AssignPerson", command);
        return agentResponse;
    }

    public async Task<string> GetAgentTeamViewerId(int itmAgentId)
    {
        var getAgentTeamViewerIdQuery = new GetAgentTeamViewerIdQuery()
        {
            ITMAgentId = itmAgentId
        };

        var response =
            await _client.GetAsync<List<string>>(
                $"{_routeUri}/GetAgentTeamViewerId"
                    .SetQueryParams(getAgentTeamViewerIdQuery, Flurl.NullValueHandling.Remove)
            );
        // The endpoint answers with a list; only its first string is returned, or null when the
        // list is empty, and later elements are ignored.
        var teamViewerId = response.Content.FirstOrDefault();

        return teamViewerId;
    }

    public async Task<ApiResponse<List<RemoteConnectionDto>>> GetRemoteConnectionList(Guid agentId)
    {
        // Filters the remote connection list by agentId, with no form paging values.
        var getAgentTeamViewerIdQuery = new GetAgentRemoteConnectionsListQuery()
        {
            AgentId = agentId
        };
        var uri = $"{_routeUri}/GetRemoteConnectionList";
        var response =
            await _client.GetAsync<List<RemoteConnectionDto>>(
                uri.SetQueryParams(getAgentTeamViewerIdQuery, Flurl.NullValueHandling.Remove)
            );
        return response;
    }

    public async Task<ApiResponse<List<RemoteOperationDto>>> GetRemoteOperationList(Guid agentId)
    {
        // Same shape as GetRemoteConnectionList, but this builds the operations query and reads
        // RemoteOperationDto items.
        var getAgentTeamViewerIdQuery = new GetAgentRemoteOperationsListQuery()
        {
            AgentId = agentId
        };
        var uri = $"{_routeUri}/GetRemoteOperationList";
        var response =
            await _client.GetAsync<List<RemoteOperationDto>>(
                uri.SetQueryParams(getAgentTeamViewerIdQuery, Flurl.NullValueHandling.Remove)
            );
        return response;
    }

    public async Task<ApiResponse> RemoveMobileAgent(Guid id)
    {
        // Uses the MobileAgents route instead of _routeUri, with the id placed in the path.
        var response = await _client.DeleteAsync($"api/AgentsInventory/MobileAgents/{id}");
        // Marks the returned response as a delete before handing it back.
        response.ActionType = ApiActionType.Delete;
        return response;
    }
}
