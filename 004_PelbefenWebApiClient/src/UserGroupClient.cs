/*
 * Reads and changes user groups and their membership through the 'api/core/Usergroups' web API
 * route. Fluent With* and Exclude* calls, and the getters that set filters, write into state held
 * by the base client (_queryDto and the include list), which later list calls on the same instance
 * send as query parameters. Grid-driven lists copy paging, sorting, filter and customFilters
 * values from the incoming HttpRequest onto the outgoing URL, and Flurl's NullValueHandling.Ignore
 * drops any null values.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Flurl;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.Core.UserGroup;
using Pelbefen.Web.DTO.Core.UserGroup.Commands;
using Pelbefen.Web.DTO.Core.UserGroup.Queries;
using System.Linq;

namespace Pelbefen.Web.ApiClient
{
    public class UserGroupClient : NewBaseClient<UserGroupDto, CreateUserGroupCommand, UpdateUserGroupCommand, GetUserGroupListQuery>
    {
        public UserGroupClient(WebApiClient client) : base(client, "api/core/Usergroups") 
        {
        }

        /// <summary>
        /// AssigneeGroups stays true on _queryDto after this call, because the code here does not
        /// reset it.
        /// </summary>
        public async Task<List<UserGroupDto>> GetAllAssigneeGroup()
        {
            this._queryDto.AssigneeGroups = true;
            return await GetAllAsync();
        }


        /// <summary>
        /// Passing a null personId clears an earlier value, because null properties are dropped
        /// when _queryDto is sent with NullValueHandling.Ignore, as in the list calls here.
        /// </summary>
        public UserGroupClient ExcludeAssignedToMember(Guid? personId)
        {
            this._queryDto.ExcludeAssignedToPersonId = personId;
            return this;
        }

        public UserGroupClient WithDefaultRole()
        {
            AddWith("DefaultRole");
            return this;
        }

        public UserGroupClient WithMembers()
        {
            AddWith("Members");
            return this;
        }


        public UserGroupClient WithManagers()
        {
            AddWith("Managers");
            return this;
        }

        public UserGroupClient WithDefaultRolePermissions()
        {
            AddWith("DefaultRole.RolePermissions.Permission");
            return this;
        }


        public virtual async Task<List<UserGroupDto>> GetAllForUserAsync(Guid userId)
        {
            this._queryDto.UserId = userId;
            // Sends the shared _queryDto, so any filters set earlier on this instance apply too.
            // The list is taken from the response by an explicit cast, unlike the .Content read in
            // GetUserGroupMemberIds.
            return (List<UserGroupDto>)await this._client.GetAsync<List<UserGroupDto>>(this._routeUri.SetQueryParams(this._queryDto, NullValueHandling.Ignore));
        }

        public virtual async Task<ApiResponse<List<UserGroupDto>>> GetAllForTypeAsync(HttpRequest request, int groupType)
        {
            // Grid paging, sorting, grouping and filter values are read only from a form post. A
            // form key with several values passes on only its first value, and a missing key is
            // dropped rather than sent empty. groupType is always sent.
            if (request.HasFormContentType)
            {
                // The result is assigned back to _routeUri, so these grid values stay on this
                // instance and become part of the base for every later request it builds,
                // including the next call to this method.
                this._routeUri = this._routeUri.SetQueryParams(new
                {
                    group = request.Form.TryGetValue("group", out StringValues group) ? group.First() : null,
                    page = request.Form.TryGetValue("page", out StringValues page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out StringValues pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out StringValues sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out StringValues filter) ? filter.First() : null
                }, NullValueHandling.Ignore);
            }
            // Every value of customFilters is copied, and Flurl writes a list as repeated keys,
            // for example customFilters=a&customFilters=b.
            if (request.Query.ContainsKey("customFilters"))
            {
                this._routeUri = this._routeUri.SetQueryParam("customFilters", request.Query["customFilters"].ToList(), NullValueHandling.Ignore);
            }
            // groupType and _queryDto are added to a new Url only and are not stored back in
            // _routeUri.
            return await this._client.GetAsync<List<UserGroupDto>>(this._routeUri.SetQueryParam("groupType", groupType).SetQueryParams(this._queryDto, NullValueHandling.Ignore));
        }

        /// <summary>
        /// Uses its own query object, so _queryDto and any earlier filters on this instance have no
        /// effect here.
        /// </summary>
        public async Task<List<Guid>> GetUserGroupMemberIds(Guid userGroupId)
        {
            var query = new GetUserGroupMemberIdsQuery { UserGroupId = userGroupId };

            string uriString = $"{_routeUri}/GetUserGroupMemberIds".SetQueryParams(query, NullValueHandling.Ignore);

            return (await this._client.GetAsync<List<Guid>>(uriString)).Content;
        }

        public Task<ApiResponse<UserGroupDto>> AssignMembers(AssignMemeberToUserGroupCommand c)
        {
            return _client.PostAsync<UserGroupDto>($"{_routeUri}/AssignMembers", c);
        }


        /// <summary>
        /// Only the status code is returned, and this method does not check it. The path takes the
        /// person id first and the group id second.
        /// </summary>
        public async Task<HttpStatusCode> RemoveMemberAsync(Guid personId, Guid userGroupId)
        {
            return (await _client.DeleteAsync($"{_routeUri}/RemoveMember/{personId}/{userGroupId}")).StatusCode;
        }

        public async Task<List<UserGroupNamesDto>> GetDistinctUserGroupsAsync()
        {
            return (List<UserGroupNamesDto>)(await this._client.GetAsync<List<UserGroupNamesDto>>(this._routeUri.AppendPathSegment("GetDistinctUserGroups").SetQueryParams(new GetDistinctUserGroupsListQuery { }, NullValueHandling.Ignore)));
        }



        /// <summary>
        /// Builds a local query and uri, so neither _queryDto nor _routeUri is changed. The grid
        /// values are added first, then customFilters, then the list query, and a later
        /// SetQueryParams replaces any same-named key set earlier.
        /// </summary>
        public async Task<ApiResponse<List<UserGroupListInLineDto>>> GetAllForList(HttpRequest request, int? type, Guid? personId, List<Guid>? userGroupIds = null, Guid? excludeAssignedToPersonId = null)
        {
            var queryDto = new GetUserGroupForListDataQuery
            {
                PersonId = personId,
                UserGroupIds = userGroupIds,
                Type = type,
                ExcludeAssignedToPersonId = excludeAssignedToPersonId
            };
            var uri = (this._routeUri + "/AllForList").SetQueryParams(request.GetDataSourceRequestAsQueryParams(), NullValueHandling.Ignore);
            if (request.Query.ContainsKey("customFilters"))
            {
                uri = uri.SetQueryParam("customFilters", request.Query["customFilters"].ToList(), NullValueHandling.Ignore);
            }
            return await this._client.GetAsync<List<UserGroupListInLineDto>>(uri.SetQueryParams(queryDto, NullValueHandling.Ignore));
        }
    }
}
