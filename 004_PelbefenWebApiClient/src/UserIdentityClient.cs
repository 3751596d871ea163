/*
 * Client for user identities at api/core/users/identities, built on the generic base client's
 * create, update and list calls. The With methods pass a path string to AddWith and return the
 * same instance, so they chain before a fetch, for example
 * WithPerson().WithUserLogin().GetAllAsync(). The list helpers set filters on the shared
 * _queryDto, so a filter one call sets can still be there for later calls on the same instance.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.Core.UserIdentity.Commands;
using Pelbefen.Web.DTO.Core.UserIdentity.Queries;


namespace Pelbefen.Web.ApiClient;

public class UserIdentityClient : NewBaseClient<UserIdentityDto, CreateUserIdentityCommand, UpdateUserIdentityCommand, GetUserIdentityListQuery>
{
    public UserIdentityClient(WebApiClient client) : base(client, "api/core/users/identities")
    {
    }

    public UserIdentityClient WithPerson()
    {
        AddWith("Person");
        return this;
    }
    public UserIdentityClient WithOrganizationPersonOrganization()
    {
        // The dotted string goes to AddWith unchanged as one path that reaches Organization
        // through Person and OrganizationPerson.
        AddWith("Person.OrganizationPerson.Organization");
        return this;
    }

    public UserIdentityClient WithUserIdentityRoles()
    {
        AddWith("UserIdentityRole");
        return this;
    }

    public UserIdentityClient WithRolePermissions()
    {
        AddWith("RolePermission");
        return this;
    }

    public UserIdentityClient WithUserLogin()
    {
        AddWith("UserLogin");
        return this;
    }

    public UserIdentityClient WithUserLoginDomainController()
    {
        AddWith("UserLogin.DomainController");
        return this;
    }

    /// <summary>
    /// Sets LoginId on the shared _queryDto before the list call. The previous value is restored
    /// once the call finishes.
    /// </summary>
    public async Task<List<UserIdentityDto>> GetAllForLoginAsync(Guid loginId)
    {
        var previousLoginId = _queryDto.LoginId;
        _queryDto.LoginId = loginId;
        try
        {
            return await GetAllAsync();
        }
        finally
        {
            _queryDto.LoginId = previousLoginId;
        }
    }

    public async Task<List<UserIdentityDto>> GetAllForPersonAsync(Guid personId)
    {
        // Unlike GetAllForLoginAsync, this does not restore PersonId afterwards. The value stays
        // on _queryDto and is sent with later list calls on this instance.
        _queryDto.PersonId = personId;
        return await GetAllAsync();
    }

    public async Task<bool> AssignRoles(AssignRolesToUserIdentityCommand command)
        => (bool)await _client.PostAsync<bool>(_routeUri.AppendPathSegment("AssignRoles"),command);
}
