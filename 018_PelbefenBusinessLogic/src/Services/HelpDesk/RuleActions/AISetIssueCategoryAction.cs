/*
 * Asks the configured AI service to pick a help desk category for an issue, then applies that
 * category. When queued, the action stores its parameters as JSON. When run,
 * DoActionWithResultAsync builds a prompt from the issue subject, the plain-text description and
 * the category full paths returned by the repository. It sends the prompt and maps the reply to a
 * category id. A successful category edit then runs the rules for the category-update event and
 * rebinds SLAs, in that order. Every failure is logged and returned as text instead of being
 * thrown.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.AI;
using Pelbefen.BusinessLogic.Services.AI;
using Pelbefen.BusinessLogic.Services.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AI;
using Pelbefen.Domain.Entities.AI;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.AI;
using System.DirectoryServices.ActiveDirectory;
using System.Net.Http.Headers;
using File = System.IO.File;
using Pelbefen.BusinessLogic.Common.Services;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public record AISetIssueCategoryActionParams(string RequestUrl);

/// <summary>
/// Maps the lowercase JSON keys category, reasoning and similarity; Similarity stays null when its
/// key is absent.
/// </summary>
public class AIChatResponse
{
    [JsonProperty("category")]
    public string Category { get; set; }

    [JsonProperty("reasoning")]
    public string Reasoning { get; set; }

    [JsonProperty("similarity")]
    public float? Similarity { get; set; }

}


/// <summary>
/// Wraps an AIChatResponse under the JSON key "output".
/// </summary>
public class AIResponseFromWebhookDto
{
    [JsonProperty("output")]
    public AIChatResponse Output { get; set; }
}
public class AISetIssueCategoryAction : IssueAction, IRuleAction<string>
{
    private readonly ILogger<JiraTransferIssueAction>? _logger;

    private readonly AISetIssueCategoryActionParams _params;
    private readonly IServiceProvider _serviceProvider;
    private readonly ICallingUserService _callingUserService;
    private readonly IHttpClientFactory? _httpClientFactory;

    public bool IsQueuable { get; set; } = true;

    public AISetIssueCategoryAction(
        Guid issueId,
        AISetIssueCategoryActionParams @params,
        Guid ruleActionId,
        Guid? ruleId,
        Guid? workflowNodeId,
        DAOContext context,
        IServiceProvider serviceProvider,
        ICallingUserService callingUserService) : base(issueId, ruleActionId, ruleId, workflowNodeId, context)
    {
        // Both services are optional lookups; with no logger registered, _logger stays null and
        // every log call below is skipped by the null-conditional operator.
        this._logger = serviceProvider.GetService<ILogger<JiraTransferIssueAction>>();
        this._httpClientFactory = serviceProvider.GetService<IHttpClientFactory>();

        this._params = @params;
        this._serviceProvider = serviceProvider;
        this._callingUserService = callingUserService;
    }

    public Task AddToQueueAsync()
    {
        // Queues the serialized parameters tagged with the AISetIssueCategory action type; the
        // remaining arguments are passed unchanged to the base overload.
        return AddToQueueAsync(JsonConvert.SerializeObject(_params), (int)RuleActionTypeEnum.AISetIssueCategory, 0, false, true);
    }

    public async Task<string> DoActionWithResultAsync()
    {
        try
        {
            using HttpClient _httpClient = new();
            
            var issueSubject = await context.IssueRepository.GetIssueSubject(this.issueId);
            var issueDescriptionPlainText = await context.IssueRepository.GetIssueDescriptionPlainText(this.issueId);
            var categoriesFullPath = await context.IssueCategoryRepository.GetCategoryFullPathNamesWithoutChildren();
            
            // A new AI service is configured from the data context on every run rather than held
            // in a field.
            PelbefenAIService _pelbefenAiService = await PelbefenAIService.ConfigureAsync(context);

            // The prompt lists one category path per line and asks for a single value from that
            // list; the reply is then used as the category text, changed only by the normalization
            // below.
            var userMessages = $"Based on the subject/content of the ServiceDesk ticket:\r\n\"{issueSubject} / {issueDescriptionPlainText}\",\r\nmatch the ticket category from the following set:\r\n{String.Join('\n', categoriesFullPath)}, returning only a single value from the provided set.";
            var response = await _pelbefenAiService.SendMessageAndGetResponse(userMessages, 0.5f);

            // Slashes become backslashes and surrounding whitespace is trimmed, so a reply of
            // "Hardware/Printers " is looked up as "Hardware\Printers".
            var category = response.Replace("/", "\\").Trim();
            // The full-path match is tried first; only when it finds nothing is the same text
            // tried as a bare category name, such as a reply of just "Printers".
            var categId = await context.IssueCategoryRepository.GetCategoryIdByFullPath(category);
            if(categId is null)
            {
                categId = await context.IssueCategoryRepository.GetCategoryIdByName(category);   
            }

            // When neither lookup matches, the exception only reaches the catch below, which logs
            // it and returns its text; the issue's category is left unchanged.
            if (categId is null)
            {
                var message = "Could not find category for: " + category;
                _logger?.LogWarning(message);
                throw new Exception(message);
            }

            // Follow-up work runs only when the edit reports success; the edit records the calling
            // identity and rule id, then the category-update rules run before SLAs are rebound for
            // the issue.
            if (await context.IssueRepository.EditIssueCategory(this.issueId, categId.Value, this._callingUserService.IdentityId, this.ruleId))
            {
                await new RulesInvoker(Pelbefen.Shared.EventType.UpdateIssueCategory, new Issue() { Id = issueId }, context, _serviceProvider).Invoke();
                await new SLABinder(this.issueId, context, this._callingUserService, this._serviceProvider).Bind();
            }


            // The raw AI reply is returned, not the normalized category text.
            return response;
        }
        catch (Exception ex)
        {
            // Any exception, including one from the AI call or a repository, is logged and its
            // full text returned, so callers get a string in both outcomes.
            _logger?.LogError(ex.ToString());
            return ex.ToString();
        }
    }
}
