/*
 * Calls the issue status endpoints under api/HelpDesk/IssueStatuses. Its GetAllAsync overload
 * filters through the inherited _queryDto, so the filters persist on the client instance.
 * GetAllForListAsync and GetIssueStatusId build standalone query objects instead. Their properties
 * become query-string parameters through Flurl, and null ones are omitted.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Queries;
using Flurl;

namespace Pelbefen.Web.ApiClient;

public class IssueStatusClient : NewBaseClient<IssueStatusDto, CreateIssueStatusCommand, UpdateIssueStatusCommand, GetIssueStatusListQuery>
{
	public IssueStatusClient(WebApiClient client) : base(client, "api/HelpDesk/IssueStatuses") {}

	public async Task<List<IssueStatusDto>?> GetAllAsync(Guid? issueTypeId, Guid? issueCategoryId, bool? availableForComment)
	{
		this._queryDto.IssueTypeId = issueTypeId;
		this._queryDto.IssueCategoryId = issueCategoryId;
		this._queryDto.AvailableForComment = availableForComment;

		return await this.GetAllAsync();
	}

	/// <summary>
	/// Builds the URL in two layers. When an incoming request is supplied, its data-source
	/// parameters are added first, and the status filters are appended on top. With request null,
	/// only the filters are sent. Because isClosing is a plain bool, it is always present: the
	/// default call sends IsClosing=False while the three null filters disappear.
	/// </summary>
	public async Task<ApiResponse<List<IssueStatusListDto>>> GetAllForListAsync(HttpRequest? request = null, Guid? issueTypeId = null, Guid? issueCategoryId = null, bool? availableForComment = null, bool isClosing = false)
	{
		GetIssueStatusListInlineListQuery queryDTO = new GetIssueStatusListInlineListQuery();
		queryDTO.IssueTypeId = issueTypeId;
		queryDTO.IssueCategoryId = issueCategoryId;
		queryDTO.AvailableForComment = availableForComment;
		queryDTO.IsClosing = isClosing;

		string requestUri = this._routeUri + "/GetAllForList";
		if (request != null)
		{
			requestUri = (this._routeUri + "/GetAllForList").SetQueryParams(request.GetDataSourceRequestAsQueryParams(), NullValueHandling.Remove);
		}

		return await this._client.GetAsync<List<IssueStatusListDto>>(requestUri.SetQueryParams(queryDTO, NullValueHandling.Remove));
	}

	/// <summary>
	/// The lookup goes to GetIssueStatusId with the system code as a query parameter, and the
	/// ApiResponse&lt;Guid&gt; is returned as a nullable Guid.
	/// </summary>
	public async Task<Guid?> GetIssueStatusId(Guid systemCode)
	{
		GetIssueStatusIdQuery query = new GetIssueStatusIdQuery();
		query.SystemCode = systemCode;
		ApiResponse<Guid> timeEntryId = await this._client.GetAsync<Guid>((this._routeUri + "/GetIssueStatusId").SetQueryParams(query, NullValueHandling.Remove));
		return timeEntryId;
	}
}
