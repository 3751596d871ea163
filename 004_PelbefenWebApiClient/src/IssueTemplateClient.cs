/*
 * Calls the issue template endpoints under api/HelpDesk/IssueTemplates. The fluent WithIssue and
 * the filtered GetAllAsync both mutate the inherited _queryDto before the base list call runs.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Queries;

namespace Pelbefen.Web.ApiClient;

public class IssueTemplateClient : NewBaseClient<IssueTemplateDto, CreateIssueTemplateCommand, UpdateIssueTemplateCommand, GetIssueTemplateListQuery>
{
	public IssueTemplateClient(WebApiClient client) : base(client, "api/HelpDesk/IssueTemplates") {}

	/// <summary>
	/// Requests both the Issue relation and its nested IssueCategory path, and returns the same
	/// client so calls can be chained.
	/// </summary>
	public IssueTemplateClient WithIssue()
	{
		this._queryDto.AddWith("Issue");
		this._queryDto.AddWith("Issue.IssueCategory");
		return this;
	}

	public Task<List<IssueTemplateDto>?> GetAllAsync(Guid? issueTypeId)
	{
		this._queryDto.IssueTypeId = issueTypeId;
		return base.GetAllAsync();
	}
}
