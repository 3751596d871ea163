/*
 * Reads issue comment template conditions through the inherited list support and writes them
 * through separate endpoints for each kind of condition. Create and update commands come in
 * several subtypes, and a type switch picks the route for each runtime type and sends the command
 * as the request body. Deletion calls the resource route with the id appended and tags the
 * response as a delete.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Queries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;

namespace Pelbefen.Web.ApiClient;

public class IssueCommentTemplateConditionClient : NewBaseReadClient<IssueCommentTemplateConditionDto, GetIssueCommentTemplateConditionListQuery>
{
    public IssueCommentTemplateConditionClient(WebApiClient client) : base(client, "api/helpdesk/IssueCommentTemplateConditions")
    {

    }

    public async Task<List<IssueCommentTemplateConditionDto>> GetAllRelatedToIssueCommentTemplate(Guid id)
    {
        // The template id travels as a filter on the instance's query object, which the
        // parameterless GetAllAsync reads.
        _queryDto.AssignedToIssueCommentTemplateId = id;
        return await base.GetAllAsync();
    }

    public override Task<List<IssueCommentTemplateConditionDto>> GetAllAsync() =>
        base.GetAllAsync();

    public Task<ApiResponse<IssueCommentTemplateConditionDto>> CreateAsync(
        CreateIssueCommentTemplateConditionCommand c)
    {
        // Dispatches on the command's runtime type. For example, a
        // CreateIssueStatusCommentTemplateConditionCommand posts to the route plus
        // /CreateIssueStatusCondition. Any other subtype gets null back instead of a task, so a
        // caller that awaits the result must handle that case.
        switch (c)
        {
            case CreateIssueCategoryCommentTemplateConditionCommand:
                return _client.PostAsync<IssueCommentTemplateConditionDto>(_routeUri + "/CreateIssueCategoryCondition",(object)c);
            case CreateIssueStatusCommentTemplateConditionCommand:
                return _client.PostAsync<IssueCommentTemplateConditionDto>(_routeUri + "/CreateIssueStatusCondition",(object)c);
            case CreateUserFromConditionalGroupCommentTemplateConditionCommand:
                return _client.PostAsync<IssueCommentTemplateConditionDto>(_routeUri + "/CreateUserFromConditionalGroupCondition",(object)c);
            default:
                return null;
        }
    }

    public Task<ApiResponse<IssueCommentTemplateConditionDto>> UpdateAsync(
        UpdateCommand c,
        Guid id)
    {
        // Uses the same dispatch as CreateAsync, with the id appended to each update route. A
        // command type that matches no case likewise returns null.
        switch (c)
        {
            case UpdateIssueCategoryCommentTemplateConditionCommand:
                return _client.PutAsync<IssueCommentTemplateConditionDto>($"{_routeUri}/UpdateIssueCategoryCondition/{id}"
                    ,(object)c);
            case UpdateIssueStatusCommentTemplateConditionCommand:
                return _client.PutAsync<IssueCommentTemplateConditionDto>($"{_routeUri}/UpdateIssueStatusCondition/{id}",
                    (object)c);
            case UpdateUserFromConditionalGroupCommentTemplateConditionCommand:
                return _client.PutAsync<IssueCommentTemplateConditionDto>(
                    $"{_routeUri}/UpdateUserFromConditionalGroupCondition/{id}", (object)c);
            default:
                return null;
        }
    }

    public async Task<ApiResponse> RemoveAsync(Guid id)
    {
        var apiResponse =
            await _client.DeleteAsync($"{_routeUri}/{id}");
        // Marks the result as a delete so response handling can tell it apart from create and
        // update results.
        apiResponse.ActionType = ApiActionType.Delete;
        return apiResponse;
    }
}
