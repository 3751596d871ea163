/*
 * Calls the issue urgency endpoints under api/HelpDesk/IssueUrgencies and adds a flat list fetch
 * from GetAllForList next to the inherited generic calls.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Queries;
using Flurl;

namespace Pelbefen.Web.ApiClient;

public class IssueUrgencyClient : NewBaseClient<IssueUrgencyDto, CreateIssueUrgencyCommand, UpdateIssueUrgencyCommand, GetIssueUrgencyListQuery>
{
	public IssueUrgencyClient(WebApiClient client) : base(client, "api/HelpDesk/IssueUrgencies") {}

	public async Task<List<IssueUrgencyListDto>> GetAllForListAsync()
	{
		// No properties are set on this query here, so the request carries only whatever non-null
		// defaults the query object has.
		GetIssueUrgencyListInlineListQuery queryDTO = new GetIssueUrgencyListInlineListQuery();

		string requestUri = this._routeUri + "/GetAllForList";

		return await this._client.GetAsync<List<IssueUrgencyListDto>>(requestUri.SetQueryParams(queryDTO, NullValueHandling.Remove));
	}
}
