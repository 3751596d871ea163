/*
 * Client for knowledge base post statuses at api/HelpDesk/KnowledgeBasePostStatuses; besides the
 * inherited CRUD calls, it looks up a status id from its system code.
 */
using Flurl;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Queries;

namespace Pelbefen.Web.ApiClient;

public class KnowledgeBasePostStatusesClient(WebApiClient client) : NewBaseClient<
    KnowledgeBasePostStatusDto,
    CreateKnowledgeBasePostStatusCommand,
    UpdateKnowledgeBasePostStatusCommand,
    GetKnowledgeBasePostStatusListQuery>(client, "api/HelpDesk/KnowledgeBasePostStatuses")
{

    /// <summary>
    /// The code is sent as SystemCode to GetIdBySystemCode, and the response, requested as a Guid,
    /// is returned as a Guid?.
    /// </summary>
    public async Task<Guid?> GetIdByCode(EKnowledgeBasePostStatus systemCode)
    {
        var query = new GetKnowledgeBasePostStatusIdQuery() { SystemCode = systemCode };
        string queryUrl = _routeUri + $"/GetIdBySystemCode";
        var resp = await _client.GetAsync<Guid>(queryUrl.SetQueryParams(query, Flurl.NullValueHandling.Remove).ToString());
        return resp;
    }
}
