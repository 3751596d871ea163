/*
 * Reads and edits organizational structures under api/core/organizationalstructures. Fluent With
 * methods add named includes to the instance's shared query, and the plain list reads, including
 * the inherited ones, send that query. The grid read copies only the include list into a new
 * query. The remaining methods call dedicated endpoints with their own query or command objects:
 * child lists, a flat list, and path-to-root lookups that return lists of id lists. Most of them
 * return only the response content.
 */
using Flurl;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class OrganizationalStructuresClient : NewBaseClient<OrganizationalStructureDto, CreateOrganizationalStructureCommand, UpdateOrganizationalStructureCommand, GetOrganizationalStructuresListQuery>
    {
        public OrganizationalStructuresClient(WebApiClient apiClient) : base(apiClient, "api/core/organizationalstructures")
        {
        }
        /// <summary>
        /// Each With call adds one include name to the shared query and returns this for chaining.
        /// Includes accumulate and this class never removes them.
        /// </summary>
        public OrganizationalStructuresClient WithHasConfigurationOverrides()
        {
            AddWith("HasConfigurationOverrides");
            return this;
        }

        public OrganizationalStructuresClient WithAgentConfigurationGroup()
        {
            AddWith("AgentConfigurationGroup");
            return this;
        }

        public OrganizationalStructuresClient WithOrganization()
        {
            AddWith("Organization");
            return this;
        }
        public OrganizationalStructuresClient WithUserGroups()
        {
            AddWith("UserGroups");
            return this;
        }
        
        public OrganizationalStructuresClient WithDomainController()
        {
            AddWith("DomainController");
            return this;
        }

        public OrganizationalStructuresClient WithOrganizationType()
        {
            AddWith("Organization.OrganizationType");
            return this;
        }
        
        public OrganizationalStructuresClient WithManagedBy()
        {
            AddWith("ManagedBy");
            return this;
        }
        
        public OrganizationalStructuresClient WithManagedByUserGroup()
        {
            AddWith("ManagedByUserGroup");
            return this;
        }

        public async Task<List<OrganizationalStructureDto>> GetAllForGridAsync(HttpRequest request, DataSourceRequest request2, Guid? organizationId)
        {
            // Copies the current includes into a new query, so a ParentId left on the shared query
            // by GetAllByParentId is not sent here.
            var query = new GetOrganizationalStructuresListQuery()
            {
                OrganizationId = organizationId,
                With = _queryDto.With?.ToList(),
                DataSourceRequest = request2
            };
            // The grid parameters taken from the HTTP request go on first, then the query's own
            // properties. Only the content is returned, so the response status is dropped.
            var response = await _client.GetAsync<List<OrganizationalStructureDto>>($"{_routeUri}/GetAllForGrid".SetQueryParams(request.GetDataSourceRequestAsQueryParams()).SetQueryParams(query));
            return response.Content;
        }

        public async Task<List<OrganizationalStructureDto>> GetAllAsync(Guid? organizationId)
        {
            // The filter stays in the shared query. After this call, GetAllByParentId and the
            // generic reads still send this OrganizationId.
            _queryDto.OrganizationId = organizationId;
            return await base.GetAllAsync();

        }
        
        public async Task<List<OrganizationalStructureDto>> GetAllByParentId(Guid parentId)
        {
            // This value also persists, so a later GetAllAsync(organizationId) still carries this
            // ParentId.
            _queryDto.ParentId = parentId;
            return await base.GetAllAsync();

        }

        public async Task<List<OrganizationalStructureDto>> GetAllByOrganizationIdParentId(HttpRequest request, Guid organizationId, Guid? parentId)
        {
            var query = new GetOrganizationParentOrganizationalStructuresListQuery()
            {
                OrganizationId = organizationId,
                ParentId = parentId
            };
            var response = await _client.GetAsync<List<OrganizationalStructureDto>>($"{_routeUri}/GetAllByOrganizationIdParentId".SetQueryParams(request.GetDataSourceRequestAsQueryParams()).SetQueryParams(query));
            return response.Content;
        }

        public async Task<List<OrganizationalStructureListDto>> GetAllForList(Guid? organizationId, Guid? parentId)
        {
            var query = new GetOrganizationalStructureForListListQuery()
            {
                OrganizationId = organizationId,
                ParentId = parentId
            };
            // Does not send the shared query, so includes added through the With methods have no
            // effect here.
            var response = await _client.GetAsync<List<OrganizationalStructureListDto>>($"{_routeUri}/GetAllForList".SetQueryParams(query));
            return response.Content;

        }

        public async Task<List<List<Guid>>> GetPathToRoot(List<Guid> ids)
        {
            var query = new GetPathToRootListQuery()
            {
                ChildIds = ids,
            };
            var response = await _client.GetAsync<List<List<Guid>>>($"{_routeUri}/GetPathToRoot".SetQueryParams(query));
            return response.Content;
        }
        
        /// <summary>
        /// Sends the ids in a POST body instead of the query string. It returns the whole response,
        /// unlike GetPathToRoot, which returns only its content.
        /// </summary>
        public async Task<ApiResponse<List<List<Guid>>>> GetPathToRootPost(List<Guid> ids)
        {
            var query = new GetPathToRootCommand()
            {
                Ids = ids,
            };
            var response = await _client.PostAsync<List<List<Guid>>>($"{_routeUri}/GetPathToRootPost", query);
            return response;
        }

        public async Task<List<OrganizationalStructureListDto>> GetAllChildAsync(
            Guid? parentId,
            bool includeDiabled = false,
            DataSourceRequest request = null)
        {
            // Passes the optional grid request inside the query object, rather than reading it
            // from an HttpRequest as the grid reads do.
            var query = new GetChildOrganizationalStructureListQuery()
            {
                ParentId = parentId,
                IncludeDiabled = includeDiabled,
                DataSourceRequest = request,

            };
            var response = await _client.GetAsync<List<OrganizationalStructureListDto>>($"{_routeUri}/GetAllChild".SetQueryParams(query));
            return response.Content;
        }



        public async Task<List<OrganizationalStructureListDto>> GetAllChildFilteredAsync(
            Guid? parentId,
            bool includeDisabled = false,
            string? filter = null)
        {
            var query = new GetChildOrganizationalStructureListQuery()
            {
                ParentId = parentId,
                IncludeDiabled = includeDisabled,
            };

            var url = $"{_routeUri}/GetAllChild";
            // The filter parameter is added only when it has non-blank text, so null, empty and
            // whitespace send no filter. This variant sends no DataSourceRequest.
            if (!string.IsNullOrWhiteSpace(filter))
            {
                url = url.SetQueryParam("filter", filter);
            }

            var response = await _client.GetAsync<List<OrganizationalStructureListDto>>(url.SetQueryParams(query));
            return response.Content;
        }
    }
}
