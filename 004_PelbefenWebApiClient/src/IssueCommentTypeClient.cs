/*
 * Exposes the issue comment type endpoints under api/HelpDesk/IssueCommentTypes. It relies
 * entirely on the generic base, typed by the comment type DTO, its commands and its list query.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Queries;

namespace Pelbefen.Web.ApiClient;

public class IssueCommentTypeClient : NewBaseClient<IssueCommentTypeDto, CreateIssueCommentTypeCommand,
    UpdateIssueCommentTypeCommand, GetIssueCommentTypesListQuery>
{
    public IssueCommentTypeClient(WebApiClient apiClient) : base(apiClient, "api/HelpDesk/IssueCommentTypes")
    {
    }
}
