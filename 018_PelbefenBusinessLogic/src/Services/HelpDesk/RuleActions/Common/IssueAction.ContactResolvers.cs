namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    public partial class IssueAction
    {
        /// <summary>
        /// Resolves the recipient placeholders of a recipient field (To, excluded To) of this
        /// action's issue into addresses: explicit mails, author, reporter, service recipient,
        /// reporter organization and its manager, assignees, observers, service companies, groups,
        /// commenters, mentions, approvers, workflow form, stage actions, dynamic persons and
        /// child or parent issues. Without the issue the text is returned unchanged.
        /// </summary>
        private async Task<string> ReplaceContactResolvers(string to)
        {
            if (string.IsNullOrWhiteSpace(to))
                return to;

            var issue = (await context.IssueRepository.GetAsNoTrackingAsync(issueId)).Data.FirstOrDefault();
            if (issue == null)
                return to;

            to = ReplaceRecipientMailsPlaceholderFields(to, issue);
            to = await ReplaceAuthorRecipientsPlaceholderFields(to, issue);
            to = await ReplaceReporterRecipientsPlaceholderFields(to, issue);
            to = await ReplaceServiceRecipientRecipientsPlaceholderFields(to, issue.Id);
            to = await ReplaceReporterOrganizationRecipientsPlaceholderFields(to, issue);
            to = await ReplaceReporterOrgStructureManagerPlaceholderField(to);
            to = await ReplaceRecipientsPlaceholderFields_AssigneePersons(to, issue.Id);
            to = await ReplaceObserversRecipientsPlaceholderFields(to, issue.Id);
            to = await ReplaceServiceCompanyRecipientsPlaceholderFields(to);
            to = await ReplaceAssigneeGroupRecipientsPlaceholderFields(to, issue);
            to = await ReplaceObserverGroupRecipientsPlaceholderFields(to, issue);
            to = await ReplaceRecipientsPlaceholderFields_IssueComments(to, issue.Id);
            to = await ReplaceRecipientsPlaceholderFields_IssueCommentMentions(to, issue.Id);
            to = await ReplaceRecipientsPlaceholderFields_Approvals(to, issue.Id);
            to = await ReplaceWorkflowFormRecipientsPlaceholderFields(to);
            to = await ReplaceRecipientsPlaceholderFields_WorkflowStageActions(to, issue.Id);
            to = await ReplaceRecipientsPlaceholderFields_DynamicPersons(to, issue.Id);
            to = await ReplaceChildrenOrParentRecipientsPlaceholderFields(to, issue);
            return to;
        }
    }
}
