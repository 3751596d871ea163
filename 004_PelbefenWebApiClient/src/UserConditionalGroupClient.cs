/*
 * Client for conditional user groups at api/core/UserConditionalGroups. Besides the inherited
 * create, update and list calls, it filters lists by module or by user identity through _queryDto.
 * It also asks the server whether access to a business object is granted at a given level, and
 * fetches distinct group names.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.UserConditionalGroup;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Queries;
using Pelbefen.Web.DTO.Core.UserGroup;

namespace Pelbefen.Web.ApiClient;

public class UserConditionalGroupClient : NewBaseClient<UserConditionalGroupDto, CreateUserConditionalGroupCommand, UpdateUserConditionalGroupCommand, GetUserConditionalGroupListQuery>
{
    public UserConditionalGroupClient(WebApiClient apiClient)
        : base(apiClient, "api/core/UserConditionalGroups")
    {
    }

    /// <summary>
    /// Returns the ApiResponse-wrapped form of the inherited list call, which is driven by the
    /// incoming request. GetAllForUserIdentityAsync uses the parameterless form, which returns a
    /// plain list.
    /// </summary>
    public Task<ApiResponse<List<UserConditionalGroupDto>>> GetAllForModuleAsync(HttpRequest request, MHModule module)
    {
        _queryDto.Module = module;
        return base.GetAllAsync(request);
    }

    public Task<List<UserConditionalGroupDto>> GetAllForUserIdentityAsync(Guid userIdentityId)
    {
        _queryDto.UserIdentityId = userIdentityId;
        return base.GetAllAsync();
    }

    /// <summary>
    /// Packs the object type, id and required level into a query object and sends them as query
    /// parameters of a GET to the UserHasAccessToBusinessObject segment. It returns the boolean the
    /// server replies with.
    /// </summary>
    public async Task<bool> UserHasAccess(BusinessObjectType objectType, Guid objectId, AccessLevel requiredAccessLevel)
    {
        var query = new GetUserHasAccessToBusinessObjectQuery
        {
            ObjectType = objectType,
            ObjectId = objectId,
            RequiredAccessLevel = requiredAccessLevel
        };
        return await _client.GetAsync<bool>(
            _routeUri.AppendPathSegment("UserHasAccessToBusinessObject")
            .SetQueryParams(query)
        );
    }

    public UserConditionalGroupClient WithConditionDefinitions()
    {
        AddWith(nameof(UserConditionalGroupDto.ConditionDefinitions));
        return this;
    }

    /// <summary>
    /// Uses a string literal instead of nameof, so renaming the matching DTO property is not caught
    /// at compile time.
    /// </summary>
    public UserConditionalGroupClient WithDataAccessLevels()
    {
        AddWith("DataAccessLevels");
        return this;
    }

    public async Task<List<UserGroupNamesDto>> GetDistinctUserConditionalGroupsAsync()
    {
        return await _client.GetAsync<List<UserGroupNamesDto>>(
            _routeUri.AppendPathSegment("GetDistinctUserConditionalGroups")
            .SetQueryParams(new GetDistinctUserConditionalGroupsListQuery()).ToString());
    }
}
