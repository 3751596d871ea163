/*
 * Client for conditional data access levels at api/core/UserConditionalDataAccessLevels. It adds
 * an option to include the parent group and a lookup of the levels that belong to one group.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Queries;

namespace Pelbefen.Web.ApiClient;

public class UserConditionalDataAccessLevelClient : NewBaseClient<UserConditionalDataAccessLevelDto, CreateUserConditionalDataAccessLevelCommand, UpdateUserConditionalDataAccessLevelCommand, GetUserConditionalDataAccessLevelListQuery>
{
    public UserConditionalDataAccessLevelClient(WebApiClient apiClient)
        : base(apiClient, "api/core/UserConditionalDataAccessLevels")
    {
    }

    public UserConditionalDataAccessLevelClient WithUserConditionalDataAccessGroup()
    {
        AddWith(nameof(UserConditionalDataAccessLevelDto.UserConditionalDataAccessGroup));
        return this;
    }

    /// <summary>
    /// Writes the group id into the shared query object, then awaits the inherited parameterless
    /// list fetch and returns its list unchanged.
    /// </summary>
    public async Task<List<UserConditionalDataAccessLevelDto>> GetAllRelatedToGroup(Guid conditionalDataAccessGroupId)
    {
        _queryDto.ConditionalDataAccessGroupId = conditionalDataAccessGroupId;
        return await base.GetAllAsync();
    }
}
