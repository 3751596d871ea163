/*
 * Client for conditional data access groups at api/core/UserConditionalDataAccessGroups. Its own
 * methods only shape the next request. Two of them add related data to include, and one sets a
 * user identity filter.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Queries;

namespace Pelbefen.Web.ApiClient;

public class UserConditionalDataAccessGroupClient : NewBaseClient<UserConditionalDataAccessGroupDto, CreateUserConditionalDataAccessGroupCommand, UpdateUserConditionalDataAccessGroupCommand, GetUserConditionalDataAccessGroupListQuery>
{
    public UserConditionalDataAccessGroupClient(WebApiClient apiClient)
        : base(apiClient, "api/core/UserConditionalDataAccessGroups")
    {
    }

    public UserConditionalDataAccessGroupClient WithDataAccessLevels()
    {
        AddWith(nameof(UserConditionalDataAccessGroupDto.DataAccessLevels));
        return this;
    }

    public UserConditionalDataAccessGroupClient WithUserConditionalGroup()
    {
        AddWith(nameof(UserConditionalDataAccessGroupDto.UserConditionalGroup));
        return this;
    }

    /// <summary>
    /// Only stores the filter on _queryDto and returns this for chaining. Nothing is sent until an
    /// inherited fetch is called on the same instance.
    /// </summary>
    public UserConditionalDataAccessGroupClient ForUserIdentity(Guid userIdentityId)
    {
        _queryDto.UserIdentityId = userIdentityId;
        return this;
    }
}
