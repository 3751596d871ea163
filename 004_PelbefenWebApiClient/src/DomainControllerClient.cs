/*
 * Client for domain controller settings at api/settings/domaincontrollers, adding a list-shaped
 * read and a test call on top of what NewBaseClient provides.
 */
using Flurl;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Pelbefen.Utilities;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.DomainController;
using Pelbefen.Web.DTO.Settings.DomainController.Commands;
using Pelbefen.Web.DTO.Settings.DomainController.Queries;

namespace Pelbefen.Web.ApiClient;

public class DomainControllerClient : NewBaseClient<DomainControllerDto, CreateDomainControllerCommand, UpdateDomainControllerCommand, GetDomainControllersListQuery>
{
    public DomainControllerClient(WebApiClient client) : base(client, "api/settings/domaincontrollers")
    {
    }

    public async Task<List<DomainControllerListDto>> GetAllForListAsync()
    {
        var item = new GetDomainControllersListInlineListQuery();
        var url = _routeUri + "/GetAllForList";
        // The query object is new and unfilled, and NullValueHandling.Ignore drops any of its
        // properties that are left null.
        var urlWithQuery = url.SetQueryParams(item, NullValueHandling.Ignore);
        return await _client.GetAsync<List<DomainControllerListDto>>(urlWithQuery.ToString());
    }

    public virtual async Task<ApiResponse> TestAsync(TestDomainControllerCommand domain)
    {
        var url = _routeUri + "/Test";

        var response = await _client.PostAsync(url, domain);
        // The response's ActionType is overwritten with Create before the response is returned to
        // the caller.
        response.ActionType = ApiActionType.Create;
        return response;
    }
}
