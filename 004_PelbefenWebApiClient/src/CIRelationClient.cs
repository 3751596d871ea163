/*
 * Client for CI relations at "api/cmdb/cirelations". The With methods queue include names through
 * AddWith and return the instance so they chain before a list call.
 * GetAllForConfigurationItemAsync adds its own includes and filters to the inherited _queryDto,
 * then runs the base list. The other methods each build a fresh query DTO, turn it into
 * query-string pairs with Flurl's SetQueryParams (null properties left out), and GET or POST a
 * named sub-route of _routeUri.
 */
using Flurl;
using Flurl.Http;
using Microsoft.AspNetCore.Http;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.CMDB.CIRelation.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using Pelbefen.Web.DTO.CMDB.Protocol;

namespace Pelbefen.Web.ApiClient;

public class CIRelationClient : NewBaseClient<
    CIRelationDto,
    CreateCIRelationCommand,
    UpdateCIRelationCommand,
    GetCIRelationsListQuery
>
{
    public CIRelationClient(WebApiClient apiClient)
        : base(apiClient, "api/cmdb/cirelations") { }

    /// <summary>
    /// Each With method adds one include name and returns this, e.g.
    /// client.WithPerson().WithAttributeValues() before GetAllAsync.
    /// </summary>
    public CIRelationClient WithConfigurationItemRelationType()
    {
        AddWith("ConfigurationItemRelationType");
        return this;
    }

    public CIRelationClient WithParentConfigurationItem()
    {
        AddWith("ParentConfigurationItem");
        return this;
    }

    public CIRelationClient WithOrganizationalStructure()
    {
        AddWith("OrganizationalStructure");
        return this;
    }

    public CIRelationClient WithLocationStructure()
    {
        AddWith("LocationStructure");
        return this;
    }

    public CIRelationClient WithPerson()
    {
        AddWith("Person");
        return this;
    }

    public CIRelationClient WithChildConfigurationItem()
    {
        AddWith("ChildConfigurationItem");
        return this;
    }

    /// <summary>
    /// The dotted path asks for the attribute values and, inside each value, its Attribute.
    /// </summary>
    public CIRelationClient WithAttributeValues()
    {
        AddWith("AttributeValues.Attribute");
        return this;
    }

    public async Task<List<CIRelationDto>> GetAllForConfigurationItemAsync(Guid id, bool recursive = false)
    {
        // These five paths join whatever the With methods already added, so both ends of each
        // relation come back with their attribute values and CI type.
        AddWith("ConfigurationItemRelationType");
        AddWith("ParentConfigurationItem.AttributeValues");
        AddWith("ParentConfigurationItem.CIType");
        AddWith("ChildConfigurationItem.AttributeValues");
        AddWith("ChildConfigurationItem.CIType");
        _queryDto.configurationItemId = id;
        // Recursive defaults to false and travels in the same _queryDto as configurationItemId.
        _queryDto.Recursive = recursive;
        return await base.GetAllAsync();
    }

    /// <summary>
    /// Builds its own query instead of using _queryDto, so includes added through the With methods
    /// are not sent here.
    /// </summary>
    public async Task<List<DiagramCIRelationDto>> GetAllForDiagram(Guid configurationItemId, bool recursive = false)
    {
        var query = new GetDiagramCIRelationListQuery
        {
            ConfigurationItemId = configurationItemId,
            Recursive = recursive
        };

        return await _client
                .GetAsync<List<DiagramCIRelationDto>>((_routeUri + "/GetAllForDiagram").SetQueryParams(query, NullValueHandling.Ignore).ToString());
    }

    /// <summary>
    /// This method and the next call the same route with the same query type; each sets only
    /// PersonId or only IssueIds, and null properties are left off the URL.
    /// </summary>
    public async Task<List<AccessPermissionProtocolDto>> GetAccessPermissionProtocolListForPerson(Guid id)
    {
        var query = new GetAccessPermissionProtocolListQuery
        {
            PersonId = id
        };

        return await _client
            .GetAsync<List<AccessPermissionProtocolDto>>((_routeUri + "/GetAccessPermissionProtocolList").SetQueryParams(query, NullValueHandling.Ignore).ToString());
    }

    public async Task<List<AccessPermissionProtocolDto>> GetAccessPermissionProtocolListForIssues(List<Guid> issueIds)
    {
        var query = new GetAccessPermissionProtocolListQuery
        {
            IssueIds = issueIds
        };

        return await _client
            .GetAsync<List<AccessPermissionProtocolDto>>((_routeUri + "/GetAccessPermissionProtocolList").SetQueryParams(query, NullValueHandling.Ignore).ToString());
    }

    /// <summary>
    /// This method and the next differ only in route and query type; both filter on one
    /// configuration item.
    /// </summary>
    public async Task<List<CIRelationDto>> GetAccessPermissionRelationsList(
            Guid configurationItem)
    {
        var query = new GetAccessPermissionRelationsListQuery
        {
            ConfigurationItemId = configurationItem
        };

        return await _client
                .GetAsync<List<CIRelationDto>>((_routeUri + "/GetAccessPermissionRelationsList").SetQueryParams(query, NullValueHandling.Ignore).ToString());
    }

    public async Task<List<CIRelationDto>> GetAccessPermissionRelationsWithAttributesList(
        Guid configurationItem)
    {
        var query = new GetAccessPermissionRelationsWithAttributesListQuery
        {
            ConfigurationItemId = configurationItem
        };

        return await _client
                .GetAsync<List<CIRelationDto>>((_routeUri + "/GetAccessPermissionRelationsWithAttributesList").SetQueryParams(query, NullValueHandling.Ignore).ToString());
    }

    public async Task<ApiResponse<List<CIRelationGridInlineDto>>> GetAllForGrid(
        HttpRequest request,
        Guid? configurationItemId,
        bool? accessPermissionType = null,
        Guid? licenseInventoryId = null,
        bool withOrganizationalStructure = false,
        bool withLocationStructure = false,
        bool withPerson = false,
        int? page = null,
        int? pageSize = null
    )
    {
        // Include flags go onto this query's own With list, not onto the instance, so they affect
        // only this call.
        var query = new GetCIRelationGridInlineListQuery();
        query.ParentChildConfigurationItemId = configurationItemId;
        query.AccessPermissionType = accessPermissionType;
        query.LicenseInventoryId = licenseInventoryId;

        if (withOrganizationalStructure)
            query.AddWith("OrganizationalStructure");

        if (withLocationStructure)
            query.AddWith("LocationStructure");

        if (withPerson)
            query.AddWith("Person");

        // A viewDefinitionId that is missing or not a GUID, e.g. "?viewDefinitionId=abc", stays
        // null and is then omitted from the URL.
        Guid? viewDefinitionId = null;
        if (request.Query.ContainsKey("viewDefinitionId"))
        {
            // The ?? "" means IsGuid is never given null.
            var viewDefIdStr = (string)request.Query["viewDefinitionId"] ?? "";
            if (viewDefIdStr.IsGuid())
                viewDefinitionId = new Guid(viewDefIdStr);
        }
        query.ViewDefinitionId = viewDefinitionId;

        // The paging, sorting and filter parameters come from the incoming grid request.
        var queryParams = request.GetDataSourceRequestAsQueryParams();

        // Explicit page and pageSize arguments override the values taken from the request.
        if (page.HasValue)
            queryParams.page = page.Value.ToString();
        if (pageSize.HasValue)
            queryParams.pageSize = pageSize.Value.ToString();

        // Parameters are layered: request grid values first, then customFilters, then the query
        // DTO; Flurl's SetQueryParam replaces an existing parameter of the same name, so the later
        // layer wins on a clash.
        var baseUrl = (_routeUri + "/GetAllForGrid").SetQueryParams(queryParams, NullValueHandling.Ignore);

        // Append customFilters list if present
        if (request.Query.ContainsKey("customFilters"))
            baseUrl = baseUrl.SetQueryParam("customFilters", request.Query["customFilters"].ToList(), NullValueHandling.Ignore);

        // A null configurationItemId, accessPermissionType or licenseInventoryId produces no
        // parameter, so no filter is applied on it.
        var finalUrl = baseUrl.SetQueryParams(query, NullValueHandling.Ignore);

        return await _client.GetAsync<List<CIRelationGridInlineDto>>(finalUrl.ToString());
    }

    public async Task<ApiResponse<List<CIRelationDto>>> GetAllByIds(List<Guid> ids)
    {
        var query = new GetCIRelationsListByIdsQuery();
        query.Ids = ids;

        return await _client.GetAsync<List<CIRelationDto>>((_routeUri + "/GetAllByIds").SetQueryParams(query, NullValueHandling.Ignore).ToString());
    }

    /// <summary>
    /// POSTs to the bare route like a create, but reads the body as a list of GUIDs.
    /// </summary>
    public async Task<ApiResponse<List<Guid>>> CreateRelationsAsync(CreateCIRelationCommand o)
    {
        var response = await _client.PostAsync<List<Guid>>(_routeUri, o);
        // ActionType is set on the response here, after the call returns.
        response.ActionType = ApiActionType.Create;

        return response;
    }

    /// <summary>
    /// The command carries only the Id; the POST task is returned without awaiting, and the
    /// non-generic ApiResponse holds the outcome.
    /// </summary>
    public Task<ApiResponse> DisableCIRelation(Guid id)
    {
        var c = new DisableCIRelationCommand
        {
            Id = id
        };

        return _client.PostAsync(_routeUri + "/DisableCIRelation", c);
    }
}
