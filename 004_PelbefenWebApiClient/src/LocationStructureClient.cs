/*
 * Client for the location structure endpoints under api/core/LocationStructures. Create, update
 * and list calls come from the generic base. The With methods add related data names through
 * AddWith and return the same instance, so they can be chained before a fetch. The remaining
 * methods build a query object or parameters and send a GET to a named sub-route. Flurl turns the
 * object's properties into the query string.
 */
using Flurl;

using Microsoft.AspNetCore.Http;

using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.LocationStructure.Commands;
using Pelbefen.Web.DTO.Core.LocationStructure.Queries;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient;

public class LocationStructureClient : NewBaseClient<
    LocationStructureDto,
    CreateLocationStructureCommand,
    UpdateLocationStructureCommand,
    GetLocationStructureListQuery>
{
    public LocationStructureClient(WebApiClient client) : base(client, "api/core/LocationStructures") { }


    public LocationStructureClient WithHasConfigurationOverrides()
    {
        // Flag names come from nameof, so renaming a DTO property also changes the string sent to
        // the server.
        AddWith(nameof(LocationStructureDto.HasConfigurationOverrides));
        return this;
    }

    public LocationStructureClient WithAttributeValues()
    {
        AddWith(nameof(LocationStructureDto.AttributeValues));
        // Adds the nested path "AttributeValues.Definition" as well as the collection itself.
        AddWith($"{nameof(LocationStructureDto.AttributeValues)}.Definition");
        return this;
    }

    public LocationStructureClient WithOrganization()
    {
        AddWith(nameof(LocationStructureDto.Organization));
        return this;
    }

    public LocationStructureClient WithAgentConfigurationGroup()
    {
        AddWith(nameof(LocationStructureDto.AgentConfigurationGroup));
        return this;
    }

    public LocationStructureClient WithOrganizationType()
    {
        // Produces the dotted path "Organization.OrganizationType".
        AddWith($"{nameof(LocationStructureDto.Organization)}.{nameof(LocationStructureDto.Organization.OrganizationType)}");
        return this;
    }

    public LocationStructureClient WithManagedBy()
    {
        AddWith($"{nameof(LocationStructureDto.ManagedBy)}");
        return this;
    }

    public LocationStructureClient WithManagedByUserGroup()
    {
        AddWith($"{nameof(LocationStructureDto.ManagedByUserGroup)}");
        return this;
    }

    public LocationStructureClient WithLocationStructureType()
    {
        // This is a literal string rather than nameof, so a DTO rename does not update it.
        AddWith("LocationStructureType");
        return this;
    }

    public async Task<List<LocationStructureDto>> GetAllAsync(Guid? organizationId)
    {
        // Sets the organization filter on the inherited _queryDto before delegating. A null value
        // is stored as is.
        _queryDto.organizationId = organizationId;
        return await base.GetAllAsync();
    }

    public async Task<List<LocationStructureListDto>> GetParentRelatedWithOrganizationAsync(Guid? organizationId)
    {
        GetParentLocationStructureRelatedToOrganizationListQuery query =
            new GetParentLocationStructureRelatedToOrganizationListQuery
            {
                OrganizationId = organizationId
            };
        // Only the Content of the response is returned. Other response data is dropped here.
        return (await this._client.GetAsync<List<LocationStructureListDto>>(
            $"{_routeUri}/GetParentRelatedWithOrganization".SetQueryParams(query).ToString())).Content;

    }

    public async Task<List<LocationStructureListDto>> GetAllChildAsync(Guid? parentId)
    {
        // Shares the GetAllChild route with GetAllChildFilteredAsync, which differs only by the
        // optional filter parameter.
        GetChildLocationStructureListQuery queryDto = new GetChildLocationStructureListQuery { ParentId = parentId };
        return (await this._client.GetAsync<List<LocationStructureListDto>>(
            $"{_routeUri}/GetAllChild".SetQueryParams(queryDto).ToString())).Content;
    }

    public async Task<List<LocationStructureTypeDto>> GetLocationStructureTypeAsync()
    {
        // AppendPathSegment inserts the separating slash, unlike the interpolated routes used
        // elsewhere.
        return await _client.GetAsync<List<LocationStructureTypeDto>>(
            _routeUri.AppendPathSegment("GetLocationStructureType").SetQueryParams(new GetLocationStructureTypesListQuery()).ToString());
    }

    public async Task<List<LocationStructureGridInlineDto>> GetAllForGridAsync(HttpRequest request, Guid? organizationId = default)
    {

        GetLocationStructureGridInLineListQuery query = new GetLocationStructureGridInLineListQuery();
        query.OrganizationId = organizationId;


        // Grid paging, sorting and filter parameters are copied from the incoming HttpRequest
        // first.
        var url = $"{this._routeUri}/GetAllForGrid".SetQueryParams(request.GetDataSourceRequestAsQueryParams());
        // The query object is applied second, so its parameters replace any same-named ones taken
        // from the request.
        return await _client.GetAsync<List<LocationStructureGridInlineDto>>(url.SetQueryParams(query).ToString());
    }

    public async Task<List<LocationStructureListDto>> GetAllChildFilteredAsync(Guid? parentId, string filter = null)
    {
        GetChildLocationStructureListQuery query = new GetChildLocationStructureListQuery { ParentId = parentId };
        var url = $"{_routeUri}/GetAllChild";
        // Whitespace-only or null filters are skipped; for example, "  " sends no filter
        // parameter.
        if (!string.IsNullOrWhiteSpace(filter))
        {
            url = url.SetQueryParam("filter", filter);
        }
        return (await this._client.GetAsync<List<LocationStructureListDto>>(url.SetQueryParams(query).ToString())).Content;
    }
}
