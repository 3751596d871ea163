/*
 * Fills placeholder tokens in issue comment and approval text. ReplaceIssueCommentText turns link
 * and URL placeholders into absolute issue URLs and anchors. It queries the issue repository for
 * the latest approval token or id only when a matching approval placeholder is present.
 * ReplaceIssueApprovalText loads an issue's approvals and fills date, result and person
 * placeholders from two approvals: the latest decided one and the latest created one. Both methods
 * return an empty string for null or empty text and otherwise apply string replacements in a fixed
 * order.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using MimeKit;
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.PlaceholderReplacers;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Shared.Helpdesk.IssueActionParams;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Extensions;
using Path = System.IO.Path;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

public partial class IssueAction {
    /// <summary>
    /// If the origin of baseUrl can't be read, the text comes back with no placeholder replaced.
    /// Anchors are built before the plain URL placeholders are replaced, so the order of these
    /// steps matters.
    /// </summary>
    public async Task<string> ReplaceIssueCommentText(string text, string baseUrl, Issue issue)
    {
        if (string.IsNullOrEmpty(text)) return string.Empty;

        // Get the origin (protocol + domain) from the base URL
        if (!UriExtensions.TryGetOrigin(baseUrl, out var origin)) return text;

        // Build the issue URL once (doesn't change per comment)
        var issueUrl = $"{origin}/Issues/Details?id={issue.Id}";

        // Make a copy of the comment text for replacements
        var modifiedText = text;     

        // Replace placeholders inside links
        var regex = new Regex(@"\{IssueLink\}\.\{[^{}]*\}");
        // A match is the literal {IssueLink}, a dot, and one brace group with no nested braces,
        // for example {IssueLink}.{Open ticket}.
        if (regex.IsMatch(modifiedText))
        {
            var matches = regex.Matches(modifiedText);
            for (int i = 0; i < matches.Count; i++)
            {
                var match = matches[i].Value;
                // Splitting on the dot keeps the braces of the second part. So
                // {IssueLink}.{IssueUrl} yields the anchor text {IssueUrl}, which the standard
                // replacement below then turns into the issue URL.
                var linkText = match.Split('.').Length > 1 ? match.Split('.')[1] : "{IssueUrl}";
                var replaceLink = $"<a target='_blank' href='{issueUrl}'>{linkText}</a>";
                // Replace swaps every occurrence, so a repeated match is already gone by the time
                // its later iteration runs.
                modifiedText = modifiedText.Replace(match, replaceLink);
            }
        }

        // Standard placeholders
        modifiedText = modifiedText.Replace("{IssueUrl}", issueUrl);
        // issueUrl already holds ?id=, so each extra parameter is joined with &.
        modifiedText = modifiedText.Replace("{IssueQuestionnaireUrl}", issueUrl + "&openQuestionnaire=true");
        modifiedText = modifiedText.Replace("{IssueWorkflowFormUrl}", issueUrl + $"&openWorkflowForm=true");
        modifiedText = modifiedText.Replace("{IssueResumeActionUrl}", issueUrl + $"&issueAction={(int)EventType.ResumedIssue}");

        // Issue action links with number placeholders
        modifiedText = ReplaceIssueActionLinkWithNumber(modifiedText, "IssueQuestionnaireLink", issueUrl + "&openQuestionnaire=true");
        // Runs after the plain URL replacements; each call gets a placeholder name and the URL its
        // link targets.
        modifiedText = ReplaceIssueActionLinkWithNumber(modifiedText, "IssueWorkflowFormLink", issueUrl + "&openWorkflowForm=true");
        modifiedText = ReplaceIssueActionLinkWithNumber(modifiedText, "IssueResumeActionLink", issueUrl + $"&issueAction={(int)EventType.ResumedIssue}");

        // --- Approval token data ---
        if (modifiedText.Contains("{IssueApprovals.LastAdded.AnonymousApprovalUrl}") ||
            modifiedText.Contains("{IssueApprovals.LastAdded.AnonymousRejectUrl}"))
        {
            // The token is fetched only when one of these placeholders appears. Both URLs share
            // that token and use the issue's DralaDexId as the tenant.
            var tokenValue = await context.IssueRepository.GetLastAddedApprovalTokenValue(issueId);
            var approveAnonymousUrl = Path.Combine(baseUrl, $"Issues/ApproveAnonymous?token={tokenValue}&tenantId={issue.DralaDexId}");
            var rejectAnonymousUrl = Path.Combine(baseUrl, $"Issues/RejectAnonymous?token={tokenValue}&tenantId={issue.DralaDexId}");

            modifiedText = modifiedText.Replace("{IssueApprovals.LastAdded.AnonymousApprovalUrl}", approveAnonymousUrl);
            modifiedText = modifiedText.Replace("{IssueApprovals.LastAdded.AnonymousRejectUrl}", rejectAnonymousUrl);
        }

        // Uses the same token lookup as above but builds the confirmation variants, so text
        // holding both kinds fetches the token twice.
        if (modifiedText.Contains("{IssueApprovals.LastAdded.AnonymousApprovalWithConfirmationUrl}") ||
            modifiedText.Contains("{IssueApprovals.LastAdded.AnonymousRejectWithConfirmationUrl}"))
        {
            var tokenValue = await context.IssueRepository.GetLastAddedApprovalTokenValue(issueId);
            var approveAnonymousUrl = Path.Combine(baseUrl, $"Issues/ApproveAnonymousWithConfirmation?token={tokenValue}&tenantId={issue.DralaDexId}");
            var rejectAnonymousUrl = Path.Combine(baseUrl, $"Issues/RejectAnonymousWithConfirmation?token={tokenValue}&tenantId={issue.DralaDexId}");

            modifiedText = modifiedText.Replace("{IssueApprovals.LastAdded.AnonymousApprovalWithConfirmationUrl}", approveAnonymousUrl);
            modifiedText = modifiedText.Replace("{IssueApprovals.LastAdded.AnonymousRejectWithConfirmationUrl}", rejectAnonymousUrl);
        }

        // --- Approval form URLs ---
        if (modifiedText.Contains("{IssueApprovals.LastAdded.ApprovalFormUrl}") ||
            modifiedText.Contains("{IssueApprovals.LastAdded.RejectFormUrl}"))
        {
            var approvalId = await context.IssueRepository.GetLastAddedApprovalId(issueId);
            // The last added approval's id is serialized as JSON into one issueActionParams value,
            // which both form URLs share.
            var issueActionParams = $"&issueActionParams={JsonConvert.SerializeObject(new IssueApprovalIdToOpenParam(approvalId))}";

            var approvalFormUrl = $"{issueUrl}&issueAction={(int)EventType.ApproveIssue}{issueActionParams}";
            var rejectFormUrl = $"{issueUrl}&issueAction={(int)EventType.RejectIssue}{issueActionParams}";

            modifiedText = modifiedText.Replace("{IssueApprovals.LastAdded.ApprovalFormUrl}", approvalFormUrl);
            modifiedText = modifiedText.Replace("{IssueApprovals.LastAdded.RejectFormUrl}", rejectFormUrl);
        }     

        return modifiedText;
    }
    /// <summary>
    /// Takes issueId and a prefix from its arguments. The prefix is applied only to the three
    /// LastAssigned placeholders.
    /// </summary>
    public async Task<string> ReplaceIssueApprovalText(string text, Guid issueId, string prefix)
    {
        if (string.IsNullOrEmpty(text))
            return string.Empty;

        var issueApprovals = await context.IssueApprovalRepository.GetAllAsNoTrackingAsync(issueId);
        var list = issueApprovals.OrderBy(x => x.CreatedDate).ToList();
        var modifiedText = text;
        // The last decision is the decided approval with the latest ApprovedOrRejectedDate. When
        // no approval is decided it is null, and every LastAssigned and LastDecision value becomes
        // empty.
        var lastApproval = list.Where(x => x.ApprovedOrRejectedDate != null).OrderBy(x => x.ApprovedOrRejectedDate).LastOrDefault();
        // An approved result maps to one span and a rejected result to another; an undecided or
        // missing result gives empty text.
        var lastApprovalResult = lastApproval?.ApprovalResult == true ? "<span>&#10004;</span>" :
                                lastApproval?.ApprovalResult == false ? "<span>&#10060;</span>" : "";

        var personPlaceholderReplacer = new PersonPlaceholderReplacer(context, prepareForJson);
        
        // With the prefix "Mail", the replaced token is Mail{IssueApprovalPerson.LastAssigned},
        // because the doubled braces produce literal braces.
        modifiedText = modifiedText.Replace($"{prefix}{{IssueApprovalPerson.LastAssigned}}", lastApproval?.ApprovalBy?.FullName ?? "");
        modifiedText = modifiedText.Replace($"{prefix}{{IssueApprovalDate.LastAssigned}}", lastApproval?.ApprovedOrRejectedDate?.ToLocalTime().ToDisplayDateTime() ?? "");
        modifiedText = modifiedText.Replace($"{prefix}{{IssueApprovalResult.LastAssigned}}", lastApprovalResult);

        modifiedText = modifiedText.Replace("{IssueApprovals.LastDecision.ApprovalDate}", lastApproval?.ApprovedOrRejectedDate?.ToLocalTime().ToDisplayDateTime() ?? "");
        modifiedText = modifiedText.Replace("{IssueApprovals.LastDecision.ApprovalResult}", lastApprovalResult);
        
        modifiedText = await personPlaceholderReplacer.Replace("{IssueApprovals.LastDecision.Person.", modifiedText, lastApproval?.ApprovalById);

        // LastAdded is the most recently created approval under the CreatedDate ordering, decided
        // or not, so it can differ from the last decision.
        modifiedText = await personPlaceholderReplacer.Replace("{IssueApprovals.LastAdded.ApprovalBy.", modifiedText, list?.LastOrDefault()?.ApprovalById);
        // The author is stored as a user identity, so it is mapped to a person id before the
        // person fields are filled.
        modifiedText = await personPlaceholderReplacer.Replace("{IssueApprovals.LastAdded.Author.", modifiedText, await context.PersonDAORepository.GetPersonIdByIdentity(list?.LastOrDefault()?.CreatedByUserId));

        return modifiedText;
    }
}
