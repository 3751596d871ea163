/*
 * Client for user logins at api/core/users/logins, with include paths, a person filter on
 * _queryDto, and calls that change a login's default identity, password and two-factor settings.
 * The grid and list calls turn an incoming HttpRequest into one GET URL. The URL holds the data
 * source parameters from GetDataSourceRequestAsQueryParams, then any customFilters values, then
 * the query object's own properties. CheckIsValidPassword posts the password in a command body
 * rather than in the URL.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.JsonPatch;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Core.UserIdentity.Queries;
using Pelbefen.Web.DTO.Core.UserLogin;
using Pelbefen.Web.DTO.Core.UserLogin.Commands;
using Pelbefen.Web.DTO.Core.UserLogin.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient;

public class UserLoginClient : NewBaseClient<UserLoginDto, CreateUserLoginCommand, UpdateUserLoginCommand, GetUserLoginListQuery>
{
    public UserLoginClient(WebApiClient client) : base(client, "api/core/users/logins")
    {
    }

    public UserLoginClient WithDefaultUserIdentity()
    {
        AddWith("DefaultUserIdentity");
        return this;
    }

    public UserLoginClient WithRoles()
    {
        AddWith("Roles");
        return this;
    }

    public UserLoginClient WithDomainController()
    {
        AddWith("DomainController");
        return this;
    }

    public async Task<List<UserLoginDto>> GetAllForPersonAsync(Guid personId)
    {
        // PersonId stays on _queryDto after this returns, so later list calls on this instance
        // still carry it.
        _queryDto.PersonId = personId;

        return await base.GetAllAsync();
    }
    public async Task<ApiResponse> ChangeDefaultIdentityAsync(Guid loginId, Guid identityId)
    {
        // The login id becomes the last path segment, as in api/core/users/logins/{loginId}, and
        // the patch is sent to that resource.
        var url = $"{_routeUri}/{loginId}";

        // The patch document holds a single replace operation on DefaultUserIdentityId, so this
        // PATCH names no other field of the login.
        var patternDoc = new JsonPatchDocument<UserLoginForUpdateDto>()
            .Replace(c => c.DefaultUserIdentityId, identityId);
        return await _client.PatchAsync(url, patternDoc);
    }
    public async Task<ApiResponse> ChangePasswordAsync(Guid loginId, ChangeUserLoginPasswordCommand changePasswordCommand)
    {
        var url = $"{_routeUri}/{loginId}/change-password";
        return await _client.PutAsync(url, changePasswordCommand);
    }
    public async Task<ApiResponse> ChangePasswordFirstTimeAsync(ChangeUserLoginPasswordFirstTimeCommand changePasswordCommand)
    {
        // The URL carries no login id, unlike ChangePasswordAsync. Only the fixed route and the
        // command body are sent.
        var url = _routeUri + "/change-password-first-time";
        return await _client.PutAsync(url, changePasswordCommand);
    }
    public async Task<ApiResponse> ChangeSettings2FAAsync(Guid loginId, ChangeSettings2FACommand changeSettings2FACommand)
    {
        var url = $"{_routeUri}/{loginId}/change-settings2fa";
        return await _client.PutAsync(url, changeSettings2FACommand);
    }



    public async Task<ApiResponse<List<UserLoginGridInlineDto>>> GetAllForGrid(HttpRequest request)
    {
        var dsRequest = request.GetDataSourceRequestAsQueryParams();
        // Nothing is set on this query, so it adds only its default property values to the URL.
        GetUserLoginGridInlineListQuery query = new();
        var queryUrl = (_routeUri + "/GetAllForGrid").SetQueryParams(dsRequest);
        // customFilters is forwarded only when the incoming request has it. All its values are
        // passed on, and null values are removed through NullValueHandling.Remove.
        if (request.Query.ContainsKey("customFilters"))
        {
            queryUrl = queryUrl.SetQueryParam("customFilters", request.Query["customFilters"].ToList(), NullValueHandling.Remove);
        }

        return (await _client.GetAsync<List<UserLoginGridInlineDto>>(queryUrl.SetQueryParams(query).ToString()));
    }

    public async Task<ApiResponse<List<UserLoginListInlineDto>>> GetAllForList(HttpRequest request, Guid? personId = null)
    {
        var dsRequest = request.GetDataSourceRequestAsQueryParams();
        var query = new GetUserLoginListInlineListQuery();
        // The person filter sits on a fresh query object rather than on _queryDto, so nothing from
        // this call is left for later list calls.
        query.PersonId = personId;
        var queryUrl = (_routeUri + "/GetAllForList").SetQueryParams(dsRequest);
        if (request.Query.ContainsKey("customFilters"))
        {
            queryUrl = queryUrl.SetQueryParam("customFilters", request.Query["customFilters"].ToList(), NullValueHandling.Remove);
        }
        return (await _client.GetAsync<List<UserLoginListInlineDto>>(queryUrl.SetQueryParams(query).ToString()));
    }

    public async Task<ApiResponse> CheckIsValidPassword(string password, bool isPasswordAutomaticallyGenerated)
    {
        var url = _routeUri + "/CheckIsValidPassword";
        // The password travels in the POST body inside the command object, so it is not written
        // into the URL.
        var query = new CheckIsValidPasswordCommand()
        {
            Password = password,
            IsPasswordAutomaticallyGenerated = isPasswordAutomaticallyGenerated
        };

        return (await _client.PostAsync(url, query));
    }
}
