/*
 * Uploads an issue's attachments that are not yet in Jira to the linked Jira issue, then stores
 * the returned Jira ids locally. It can optionally include attachments from the issue's comments.
 * Parameters are serialized when the action is queued, and the run reports its outcome as a
 * string.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class JiraIssueTransferAttachmentsParams
{
    public bool WithCommentAttachments { get; set; }
}

public class JiraIssueTransferAttachmentsAction : IssueAction, IRuleAction<string>
{
    private readonly ILogger<JiraIssueTransferAttachmentsAction> _logger;
    private readonly IServiceProvider _serviceProvider;
    private readonly ICallingUserService _callingUserService;
    private readonly JiraIssueTransferAttachmentsParams _params;

    /// <summary>
    /// True by default, unlike the assign action.
    /// </summary>
    public bool IsQueuable { get; set; } = true;

    public JiraIssueTransferAttachmentsAction(Guid issueId, JiraIssueTransferAttachmentsParams @params, Guid ruleActionId, Guid? ruleId, Guid? workflowNodeId, DAOContext context, IServiceProvider serviceProvider, ICallingUserService callingUserService) : base(issueId, ruleActionId, ruleId, workflowNodeId, context)
    {
        _logger = serviceProvider.GetService<ILogger<JiraIssueTransferAttachmentsAction>>();
        _serviceProvider = serviceProvider;
        _callingUserService = callingUserService;
        // Null parameters are replaced with defaults, so WithCommentAttachments reads as false.
        _params = @params ?? new JiraIssueTransferAttachmentsParams();
    }

    public Task AddToQueueAsync()
    {
        // The parameters are serialized to JSON and handed to the inherited string overload.
        return AddToQueueAsync(JsonConvert.SerializeObject(_params));
    }

    public async Task<string> DoActionWithResultAsync()
    {
        try
        {
            string jiraIssueId = await context.IssueRepository.GetJiraIssueId(issueId);
            var jiraService = await new JiraService(context, _logger).Initialize();
            var fileService = new FileResourceService(context, _logger);

            // The list starts with issue attachments not synchronized with Jira, and comment
            // attachment ids are appended to it.
            var issueAttachments = await context.IssueRepository.GetAttachmentIdsJiraNotSynchronized(issueId);

            if (_params.WithCommentAttachments)
                issueAttachments.AddRange(await context.IssueCommentRepository.GetAllAttachmentIdsForIssue(issueId));

            var attachments = new List<Domain.Entities.FileResource>();
            foreach (var issueAttachment in issueAttachments)
            {
                // Each id is checked against Jira again. This filters out comment attachments that
                // were already uploaded.
                if (!await context.FileResourceRepository.IsInJira(issueAttachment))
                {
                    var fileResource = await fileService.GetFileResource(issueAttachment);
                    attachments.Add(fileResource);
                }
            }

            var jiraAttachmentIds = await jiraService.Issues.UploadAttachmentsAsync(jiraIssueId, attachments);

            // Each returned pair's Key and the first item of its Value are written back through
            // EditJiraAttachmentId, so later runs skip those files.
            foreach (var jiraAttachmentId in jiraAttachmentIds)
            {
                await context.FileResourceRepository.EditJiraAttachmentId(
                    jiraAttachmentId.Key,
                    jiraAttachmentId.Value.Item1
                );
            }

            return $"OK";
        }
        catch (Exception ex)
        {
            // Any exception is caught and returned as text, so callers must inspect the result
            // string instead of expecting a throw.
            return ex.ToString();
        }
    }
}
