/*
 * Wraps the issue comment template endpoints. WithAuthor adds the Author expansion to the
 * instance's query object. GetAllRelatedToIssueCommentTemplate sends its id argument as the
 * IssueId filter and then calls the inherited GetAllAsync.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Queries;

namespace Pelbefen.Web.ApiClient;

public class IssueCommentTemplateClient : NewBaseClient<IssueCommentTemplateDto, CreateIssueCommentTemplateCommand, UpdateIssueCommentTemplateCommand, GetIssueCommentTemplateListQuery>
{
    public IssueCommentTemplateClient(WebApiClient client) : base(client, "api/HelpDesk/IssueCommentTemplates")
    {
    }
    public IssueCommentTemplateClient WithAuthor()
    {
        AddWith("Author");
        return this;
    }
    
    public async Task<List<IssueCommentTemplateDto>> GetAllRelatedToIssueCommentTemplate(Guid id)
    {
        _queryDto.IssueId = id;
        return await GetAllAsync();
    }
}
