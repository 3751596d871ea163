/*
 * Calls the issue type endpoints under api/HelpDesk/IssueTypes. WithIssueTypeStatus adds an
 * include on the shared base query state. Two lookups translate between a type's code and its id:
 * each builds a one-field query object and sends it as query-string parameters, with nulls
 * removed.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Flurl;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;

namespace Pelbefen.Web.ApiClient;

public class IssueTypeClient : NewBaseClient<IssueTypeDto, CreateIssueTypeCommand, UpdateIssueTypeCommand, GetIssueTypeListQuery>
{
	public IssueTypeClient(WebApiClient client) : base(client, "api/HelpDesk/IssueTypes") {}

	public IssueTypeClient WithIssueTypeStatus()
	{
		this.AddWith("IssueTypeStatus");
		return this;
	}

	public virtual  async Task<IssueTypeDto> GetBySystemTypeCodeAsync(Guid typeCode)
	{
		GetIssueTypeByCodeQuery query = new GetIssueTypeByCodeQuery
		{
			IssueTypeCode = typeCode
		};

		// The type code travels as the IssueTypeCode query parameter on the GetByTypeCode route
		// rather than in the path.
		return await this._client.GetAsync<IssueTypeDto>((this._routeUri + "/GetByTypeCode/").SetQueryParams(query, NullValueHandling.Remove));
	}

	public async Task<Guid> GetIssueTypeCodeById(Guid issueTypeId)
	{
		GetIssueTypeCodeByIdQuery query = new GetIssueTypeCodeByIdQuery();
		query.IssueTypeId = issueTypeId;
		return await this._client.GetAsync<Guid>((this._routeUri + "/GetIssueTypeSystemCodeById").SetQueryParams(query, NullValueHandling.Remove));	}
}
