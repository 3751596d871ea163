/*
 * Wraps the organization-contacts endpoints. Reads come from the base read client, while creating,
 * assigning and removing a contact each issue one HTTP call on the shared route.
 */
using Pelbefen.Web.ApiClient.Client;
using System;
using System.Net;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationContact.Commands;

namespace Pelbefen.Web.ApiClient;

public class OrganizationContactClient : NewBaseReadClient<ContactDto, BaseQuery>
{
    public OrganizationContactClient(WebApiClient client) : base(client, "api/core/organizationcontacts")
    {
    }

    public Task<ApiResponse<ContactDto>> CreateAsync(CreateOrganizationContactCommand o)
    {
        return _client.PostAsync<ContactDto>(_routeUri, o);
    }

    public Task<ApiResponse<ContactDto>> AssignAsync(AssignContactToOrganizationCommand o)
    {
        return _client.PostAsync<ContactDto>(_routeUri + "/assign", o);
    }

    /// <summary>
    /// Deletes the link at {route}/{organizationId}/{contactId} and returns only the status code,
    /// dropping any response body.
    /// </summary>
    public async Task<HttpStatusCode> RemoveAsync(Guid organizationId, Guid contactId)
    {
        var response = await _client.DeleteAsync($"{_routeUri}/{organizationId}/{contactId}");
        return response.StatusCode;
    }
}
