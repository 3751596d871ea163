/*
 * Decides whether one help desk issue may be closed by running configurable checks in a fixed
 * order against the data context. Each check reads a text setting, upper-cases it and compares it
 * with "TRUE"; only when it matches is a repository queried about the issue. The first failing
 * check returns a negative result with a reason code and a localized message naming the issue
 * number, and later checks are not run. The issue id, context and services are fixed at
 * construction, so an instance answers only for its own issue.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
public class IssueClosingService
{
    private readonly Guid issueId;
    private readonly DAOContext context;
    private readonly IStringLocalizer<SharedResource> localizer;
    private readonly ICallingUserService callingUserService;
    private readonly IServiceProvider serviceProvider;

    /// <summary>
    /// Resolves the localizer and the calling-user service from the provider once, here, because
    /// CanClose uses both when building messages and applying the work-log exclusion.
    /// </summary>
    public IssueClosingService(Guid issueId, DAOContext context, IServiceProvider serviceProvider)
    {
        this.issueId = issueId;
        this.context = context;
        this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
        this.callingUserService = serviceProvider.GetService<ICallingUserService>();
        this.serviceProvider = serviceProvider;
    }

    public async Task<CanCloseIssueResult> CanClose()
    {
        // Unlike the later checks, this setting defaults to "TRUE" when absent, so the assignee
        // rule is on unless configured off. A stored "true" becomes "TRUE" and enables it, while
        // "yes" or "1" do not.
        if ((await this.context.Configuration.GetValueByKey(ConfigurationKey.CheckAssigneeConditionBeforeClosing, true.ToString().ToUpper())).ToString().ToUpper() == true.ToString().ToUpper() && !await this.context.IssueRelationRepository.ExistsAnyAssignee(issueId))
        {
            string message = this.localizer["It is not possible to close issue [{0}] without assigned person!"].Value;
            string issueNumber = await this.context.IssueRepository.GetIssueNumber(issueId, this.context.UserLanguage);
            return CanCloseIssueResult.No(CannotCloseIssuReason.NotAssignedPerson, string.Format(message, issueNumber));
        }

        // Pending approvals only block closing when this setting is explicitly "TRUE"; the default
        // is "FALSE".
        if ((await this.context.Configuration.GetValueByKey(ConfigurationKey.CheckApprovalConditionBeforeClosing, false.ToString().ToUpper())).ToString().ToUpper() == true.ToString().ToUpper() &&
            await this.context.IssueApprovalRepository.AnyPendingApproval(issueId))
        {
            string message = this.localizer["It is not possible to close issue [{0}] without response to all acceptances!"].Value;
            string issueNumber = await this.context.IssueRepository.GetIssueNumber(issueId, this.context.UserLanguage);
            return CanCloseIssueResult.No(CannotCloseIssuReason.NoResponseFromAllAcceptances, string.Format(message, issueNumber));
        }

        // Open child issues block closing only when the setting is enabled and at least one child
        // is still open.
        if ((await this.context.Configuration.GetValueByKey(ConfigurationKey.CheckOpenChildIssueConditionBeforeClosing, false.ToString().ToUpper())).ToString().ToUpper() == true.ToString().ToUpper()
         && await this.context.IssueRelationRepository.ExistsAnyOpenChildIssue(issueId))
        {
            string message = this.localizer["It is not possible to close issue [{0}] without close all sub issues!"].Value;
            string issueNumber = await this.context.IssueRepository.GetIssueNumber(issueId, this.context.UserLanguage);
            return CanCloseIssueResult.No(CannotCloseIssuReason.SubIssuesNotClosed, string.Format(message, issueNumber));
        }

        // Kept in a variable rather than tested inline, because the user-group exclusion below may
        // switch it off.
        bool checkWorkLogCompletionBeforeClosing = (await this.context.Configuration.GetValueByKey(ConfigurationKey.CheckWorkLogCompletionBeforeClosing, false.ToString().ToUpper())).ToUpper()
                == true.ToString().ToUpper();

        if (checkWorkLogCompletionBeforeClosing && !await this.context.IssueWorkLogRepository.ExistAnyWorkLog(issueId))
        {
            // The setting holds group ids separated by semicolons. Empty entries are dropped, so
            // "a;;b" gives two ids. An entry that is not a valid Guid makes Guid.Parse throw
            // instead of returning a result.
            string excludedUserGroupIds = await this.context.Configuration.GetValueByKey(ConfigurationKey.ExcludeUserGroupsFromCheckWorkLogCompletionBeforeClosing, string.Empty);

            List<Guid> excludedIds = excludedUserGroupIds.Split(';', StringSplitOptions.RemoveEmptyEntries)
                                                         .Select(Guid.Parse).ToList();

            // Without a calling identity no exclusion can be matched, so the work-log check stays
            // in force.
            if (this.callingUserService.IdentityId.HasValue)
            {
                var callingUserGroupIds = await this.context.UserConcreteGroupRepository.GetAllIdsByUserIdentityAsync(this.callingUserService.IdentityId.Value);

                // The flag is known to be true here, so negating it turns the check off whenever
                // any excluded group is among the caller's groups.
                if (excludedIds.Any(callingUserGroupIds.Contains))
                    checkWorkLogCompletionBeforeClosing = !checkWorkLogCompletionBeforeClosing;
            }

            // Only callers outside every excluded group reach this failure, and only when the
            // issue has no work log at all.
            if (checkWorkLogCompletionBeforeClosing)
            {
                string message = this.localizer["It is not possible to close issue [{0}] without work time entry!"].Value;
                string issueNumber = await this.context.IssueRepository.GetIssueNumber(issueId, this.context.UserLanguage);
                return CanCloseIssueResult.No(CannotCloseIssuReason.NoWorkTimeEntry, string.Format(message, issueNumber));
            }
        }

        if ((await this.context.Configuration.GetValueByKey(ConfigurationKey.CheckReporterAssignmentBeforeClosing, false.ToString().ToUpper())).ToString().ToUpper() == true.ToString().ToUpper()
         && !await this.context.IssueRepository.IsReporterAssigned(issueId))
        {
            string message = this.localizer["It is not possible to close issue [{0}] without reporter!"].Value;
            string issueNumber = await this.context.IssueRepository.GetIssueNumber(issueId, this.context.UserLanguage);
            return CanCloseIssueResult.No(CannotCloseIssuReason.NoReporter, string.Format(message, issueNumber));
        }

        // Checklist items are checked last, after the reporter check.
        if ((await this.context.Configuration.GetValueByKey(ConfigurationKey.CheckNotCompletedTaskTemplatesBeforeClosing, false.ToString().ToUpper())).ToString().ToUpper() == true.ToString().ToUpper()
         && !await this.context.IssueRepository.AllTaskTemplatedCompleted(issueId))
        {
            string message = this.localizer["It is not possible to close issue [{0}] without completing all checklist items!"].Value;
            string issueNumber = await this.context.IssueRepository.GetIssueNumber(issueId, this.context.UserLanguage);
            return CanCloseIssueResult.No(CannotCloseIssuReason.NotAllTaskTemplateCompleted, string.Format(message, issueNumber));
        }


        // Reached only when every enabled check passed or was skipped by its setting.
        return CanCloseIssueResult.Yes();
    }


}
}
