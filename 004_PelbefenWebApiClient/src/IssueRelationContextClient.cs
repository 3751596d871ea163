/*
 * Calls the help-desk issue relation context endpoints under api/HelpDesk/IssueRelationContexts.
 * Generic list and CRUD calls come from NewBaseClient, and this class adds lookups by system code.
 * The relation-type overload writes into the inherited _queryDto before delegating. The two code
 * lookups each build their own query object and send it through Flurl as query-string parameters,
 * dropping null properties.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Queries;
using Flurl;

namespace Pelbefen.Web.ApiClient;

public class IssueRelationContextClient : NewBaseClient<IssueRelationContextDto, CreateIssueRelationContextCommand, UpdateIssueRelationContextCommand, GetIssueRelationContextListQuery>
{
	public IssueRelationContextClient(WebApiClient client) : base(client, "api/HelpDesk/IssueRelationContexts") {}

	/// <summary>
	/// The relation type is written onto this instance's shared query object, and nothing here
	/// clears it, so later parameterless GetAllAsync calls on the same client still carry it.
	/// </summary>
	public async Task<List<IssueRelationContextDto>?> GetAllAsync(byte relationType)
	{
		this._queryDto.RelationType = relationType;

		return await this.GetAllAsync();
	}

	public async Task<IssueRelationContextDto> GetBySystemCodeAsync(Guid systemCode)
	{
		GetIssueRelationContextBySystemCodeQuery query = new GetIssueRelationContextBySystemCodeQuery
		{
			SystemCode = systemCode
		};

		return await this._client.GetAsync<IssueRelationContextDto>((this._routeUri + "/GetBySystemCode").SetQueryParams(query, NullValueHandling.Remove));
	}

	public async Task<Guid> GetIssueRelationContextIdByCode(Guid systemCode)
	{
		GetIssueRelationContextIdByCodeQuery query = new GetIssueRelationContextIdByCodeQuery();
		query.SystemCode = systemCode;
		return await this._client.GetAsync<Guid>((this._routeUri + "/GetIssueRelationContextIdByCode").SetQueryParams(query, NullValueHandling.Remove));	}
}
