/*
 * Fills notification templates for an issue by swapping placeholder tokens for issue data, links
 * and nested list blocks. RenderListTemplateForIssuesAsync repeats an "Issues" block once per
 * issue, and each copy goes through ReplaceText and then
 * RenderListTemplateForWorkflowStageActionsAsync, which repeats a "WorkflowStageActions" block per
 * stage action. ReplaceText runs a fixed chain of replacers, each taking the previous one's
 * output. Most replacers query the repositories on the shared context only when their token
 * appears in the text.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.PlaceholderReplacers;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Helpers;


namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

public partial class IssueAction
{
    private Task<string> RenderListTemplateForIssuesAsync(
    string text,
    List<Domain.Entities.CMDB.Attributes.AttributeDefinition> attributes,
    List<Issue> issues,
    Configuration? baseUrl,
    LanguageCode languageCode)
    {
        // Each issue's copy of the block gets its fields replaced first and then its own nested
        // stage-action block rendered. The second callback fills text outside the block using the
        // first issue in the list.
        return ListTemplateRenderer.RenderListTemplateAsync(
            text,
            "Issues",
            issues,
            async (pattern, issue, index) =>
            {
                var rendered = await ReplaceText(pattern, attributes, issue, baseUrl, languageCode);
                // An empty id list makes the nested renderer load the stage actions recorded for
                // this issue rather than a fixed set.
                rendered = await RenderListTemplateForWorkflowStageActionsAsync(rendered, attributes, issue, new List<Guid>(), baseUrl, languageCode);
                return rendered;
            },
            async t =>
            {
                var renderedData = await ReplaceText(t, attributes, issues.FirstOrDefault(), baseUrl, languageCode);
                renderedData = await RenderListTemplateForWorkflowStageActionsAsync(renderedData, attributes, issues.FirstOrDefault(), new List<Guid>(), baseUrl, languageCode);
                return renderedData;
            });
    }

    private async Task<string> RenderListTemplateForWorkflowStageActionsAsync(
    string text,
    List<Domain.Entities.CMDB.Attributes.AttributeDefinition> attributes,
    Issue? issue,
    List<Guid>? workflowStageActionIds,
    Configuration? baseUrl,
    LanguageCode languageCode)
    {
        List<WorkflowStageAction> workflowStageActions = new List<WorkflowStageAction>();
        // With no ids given, the ids come from the issue's last-added stage actions: the grouped
        // lists are flattened and Distinct drops an action that appears in more than one group.
        if (workflowStageActionIds == null || !workflowStageActionIds.Any())
        {
            var issueWas = await context.IssueWorkflowStageActionRepository.GetAllLastAddedForStageGroupedByToBeProcessById(issue.Id);
            workflowStageActionIds = issueWas.SelectMany((x => x.Value)).Distinct().ToList();
        }

        if (workflowStageActionIds.Any())
        {
            foreach (var item in workflowStageActionIds)
            {
                // Actions are loaded one query per id, untracked.
                workflowStageActions.Add((await context.WorkflowStageActionRepository.GetAsNoTrackingAsync(item)).Data.FirstOrDefault());
            }

            // Output order follows OrderIndex, not id order: ids for actions with OrderIndex 2 and
            // 1 render the second action's block first.
            workflowStageActions = workflowStageActions.OrderBy(x => x.OrderIndex).ToList();
        }

        // Each action's copy passes action.Id, so the stage-action replacer at the end of
        // ReplaceText fills that action's fields. Text outside the block gets none.
        return await ListTemplateRenderer.RenderListTemplateAsync(
            text,
            "WorkflowStageActions",
            workflowStageActions,
            (pattern, action, index) => ReplaceText(pattern, attributes, issue, baseUrl, languageCode, action.Id),
            t => ReplaceText(t, attributes, issue, baseUrl, languageCode));
    }

    private async Task<string> ReplaceText(string text, List<Domain.Entities.CMDB.Attributes.AttributeDefinition>? attributes, Issue issue, Configuration? baseUrl, LanguageCode languageCode, Guid? workflowStageActionId = null, Guid? assetId = null)
    {
        if (text.Contains("{IssueApproval"))
        {
            var issueApprovals = (await context.IssueApprovalRepository.GetAllAsNoTrackingAsync(issue.Id)).OrderBy((x => x.CreatedDate)).ToList();
        }

        // Related-issue tokens carrying a ChildIssues or ParentIssues prefix are resolved before
        // the passes that fill this issue's own fields.
        text = await ReplaceChildOrParentIssueTextPlaceholderFields(text, issue, languageCode);
        text = await ReplaceIssueIdentifiers(text, issue.Id);
        text = await ReplaceIssueLink(text, issue, baseUrl?.Value);
        text = await ReplaceTextPlaceholderFields(text, issue.Id, languageCode, "");
        text = await ReplaceTextPlaceholderFields_AssigneeObserverPersons(text, issue.Id, "");
        text = await ReplaceTextPlaceholderFields_Comments(text, issue, languageCode);
        text = await ReplaceTextPlaceholderFields_AttributeValues(text, attributes, issue, languageCode);
        text = await ReplaceTextPlaceholderFields(text, issue.Id, "");
        text = await ReplaceTextPlaceholderFields_ServiceCompanies(text, issue.Id);
        text = await ReplaceTextPlaceholderFields_IssueAssets(text, issue.Id);
        text = await ReplaceTextPlaceholderFields_WorkLogs(text, issue.Id);
        text = await ReplaceTextPlaceholderFields_StageActions(text, issue.Id, "");
        text = await ReplaceTextPlaceholderFields_OrganizationContractBillingRate(text, issue.Id);
        text = await ReplaceTextPlaceholderFields_IssueSolutions_LastAdded(text, issue.Id, languageCode);
        // Only this step uses workflowStageActionId, which stays null outside a stage-action
        // block.
        text = await ReplaceTextPlaceholderFields_StageAction(text, workflowStageActionId, "");
        return text;
    }

    private async Task<string> ReplaceIssueIdentifiers(string text, Guid issueId)
    {
        // Null or empty input becomes an empty string, never null.
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        var result = text;
        // The Guid is written in its default hyphenated form.
        result = result.Replace("{IssueId}", issueId.ToString());
        // The external key costs a repository call, so it is fetched only when its token appears.
        if (result.Contains("{IssueExternalKey}"))
        {
            var issueExternalKey = await context.IssueRepository.GetIssueExternalKey(issueId);
            result = result.Replace("{IssueExternalKey}", issueExternalKey);
        }

        return result;
    }

    private async Task<string> ReplaceIssueLink(string text, Issue issue, string? baseUrl)
    {
        // If baseUrl is null, string.Format inserts nothing and the link becomes a relative path
        // starting with "/meeting/issue/". The approve and disapprove links add a path segment to
        // the same issue URL.
        var result = ReplaceIssueActionLinkWithNumber(text, "{IssueLink}", string.Format("{0}/meeting/issue/{1}", baseUrl, issue.Id));
        result = ReplaceIssueActionLinkWithNumber(result, "{IssueApproveLink}", string.Format("{0}/meeting/issue/{1}/approve", baseUrl, issue.Id));
        result = ReplaceIssueActionLinkWithNumber(result, "{IssueDisapproveLink}", string.Format("{0}/meeting/issue/{1}/disapprove", baseUrl, issue.Id));
        return result;
    }

    private string ReplaceIssueActionLinkWithNumber(string text, string linkPlaceholder, string url)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        var result = text;
        // The pattern comes from replacing the 0 in the template with the placeholder, so it
        // matches the placeholder followed by a dot and one brace group holding no inner braces,
        // which carries the link text.
        var issueLinkPattern = @"\{0\}\.\{[^{}]*\}".Replace("0", linkPlaceholder);
        var match = new Regex(issueLinkPattern);
        // The cheap Contains test runs first, so the regex is skipped when the placeholder is
        // absent.
        if (result.Contains(linkPlaceholder) && match.IsMatch(result))
        {
            var matches = match.Matches(result);
            for (var i = 0; i < matches.Count(); i++)
            {
                var matchValue = matches[i].Value;
                // The link text is the second dot-separated segment with its quote-brace wrappers
                // removed, so a group of {'Open'} gives Open. Only the part up to the next dot
                // survives.
                var linkText = matchValue.Split('.').Length > 1 ? matchValue.Split('.')[1].Replace("{'", "").Replace("'}", "") : "{IssueNumber}";
                var replacementHtml = string.Format("<a target='_blank' href='{0}'>{1}</a>", url, linkText);
                // Replace swaps every occurrence of this exact match at once, so repeated
                // identical matches are already handled when later loop passes reach them.
                result = result.Replace(matchValue, replacementHtml);
            }
        }

        return result;
    }

    private async Task<string> ReplaceChildOrParentIssueTextPlaceholderFields(string text, Issue issue, LanguageCode languageCode)
    {
        var result = text;
        // Each check reads the original text. A related issue that isn't found is passed on as
        // Guid.Empty, and the prefix ending in a dot limits replacement to that relation's tokens.
        if (text.Contains("{ChildIssues.FirstAssigned}"))
        {
            var childIssueId = await context.IssueRepository.GetFirstAssignedChildIssue(issue.Id);
            result = await ReplaceTextPlaceholderFields(result, childIssueId ?? Guid.Empty, languageCode, "{ChildIssues.FirstAssigned}.");
        }

        if (text.Contains("{ChildIssues.LastAssigned}"))
        {
            var childIssueId = await context.IssueRepository.GetLastAssignedChildIssue(issue.Id);
            result = await ReplaceTextPlaceholderFields(result, childIssueId ?? Guid.Empty, languageCode, "{ChildIssues.LastAssigned}.");
        }

        if (text.Contains("{ParentIssues.FirstAssigned}"))
        {
            var parentIssueId = await context.IssueRepository.GetFirstAssignedParentIssue(issue.Id);
            result = await ReplaceTextPlaceholderFields(result, parentIssueId ?? Guid.Empty, languageCode, "{ParentIssues.FirstAssigned}.");
        }

        if (text.Contains("{ParentIssues.LastAssigned}"))
        {
            var parentIssueId = await context.IssueRepository.GetLastAssignedParentIssue(issue.Id);
            result = await ReplaceTextPlaceholderFields(result, parentIssueId ?? Guid.Empty, languageCode, "{ParentIssues.LastAssigned}.");
        }

        return result;
    }

    /// <summary>
    /// Resolves recipient tokens without braces in an address string, handing each relation's
    /// issues and prefix to the list overload.
    /// </summary>
    private async Task<string> ReplaceChildrenOrParentRecipientsPlaceholderFields(string to, Issue issue)
    {
        if (string.IsNullOrEmpty(to))
        {
            return string.Empty;
        }

        var result = to;
        // Each check reads the already-updated result, so a token replaced by an earlier block is
        // not seen by later ones.
        if (result.Contains("ChildIssues.All"))
        {
            var issues = (await context.IssueRepository.GetAllChildIssues(issue.Id)).Data;
            result = await ReplaceChildrenOrParentRecipientsPlaceholderFields(result, issues, "ChildIssues.All.");
        }

        if (result.Contains("ChildIssues.LastAssigned"))
        {
            // "Last" means the last child in the order the repository returns.
            var lastIssue = (await context.IssueRepository.GetAllChildIssues(issue.Id)).Data.LastOrDefault();
            result = await ReplaceChildrenOrParentRecipientsPlaceholderFields(result, new List<Issue> { lastIssue }, "ChildIssues.LastAssigned.");
        }

        if (result.Contains("ParentIssues.All"))
        {
            var issues = (await context.IssueRepository.GetAllParentIssues(issue.Id)).Data;
            result = await ReplaceChildrenOrParentRecipientsPlaceholderFields(result, issues, "ParentIssues.All.");
        }

        if (result.Contains("ParentIssues.LastAssigned"))
        {
            var lastIssue = (await context.IssueRepository.GetAllParentIssues(issue.Id)).Data.LastOrDefault();
            // If there is no parent, the text is returned unchanged and the token stays in place.
            result = lastIssue != null ? await ReplaceChildrenOrParentRecipientsPlaceholderFields(result, new List<Issue> { lastIssue }, "ParentIssues.LastAssigned.") : result;
        }

        return result;
    }
}
