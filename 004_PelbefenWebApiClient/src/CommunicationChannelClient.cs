/*
 * Talks to the help desk communication channel endpoints: the standard create, update and list
 * calls come from NewBaseClient under the given route, and the two extra GET calls below build
 * their query strings from query objects through Flurl's SetQueryParams.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Commands;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Queries;

namespace Pelbefen.Web.ApiClient;

public class CommunicationChannelClient
    : NewBaseClient<CommunicationChannelDto, CreateCommunicationChannelCommand, UpdateCommunicationChannelCommand, GetCommunicationChannelListQuery>
{
    public CommunicationChannelClient(WebApiClient client)
        : base(client, "api/HelpDesk/CommunicationChannels")
    {
    }

    public async Task<List<CommunicationChannelListDto>> GetAllForListAsync()
    {
        // A fresh query with its default values, so each of its properties goes into the query
        // string unchanged.
        var queryDto = new GetCommunicationChanneListInlineListQuery();
        return await _client.GetAsync<List<CommunicationChannelListDto>>($"{_routeUri}/GetAllForList".SetQueryParams(queryDto));
    }

    public async Task<Guid> GetCommunicationChannelIdBySystemCode(Guid systemCode)
    {
        var queryDto = new GetCommunicationChannelIdBySystemCodeQuery
        {
            SystemCode = systemCode
        };
        // SystemCode travels as a query parameter, and the response body is read as a single Guid.
        return await _client.GetAsync<Guid>($"{_routeUri}/GetCommunicationChannelIdBySystemCode".SetQueryParams(queryDto));
    }
}
