/*
 * Expands recipient placeholder tokens in a recipient string for an issue rule action. The prefix
 * picks the output: "@{...}" becomes semicolon-joined email addresses, "+{...}" mobile phone
 * numbers, "id{...}" person ids, and "#{...}" an identity id. Each method handles one family of
 * tokens through the shared context repositories and the helpers GetEmails, GetMobilePhoneNumbers,
 * GetOrganizationContactEmailsList and GetOrganizationContactMobilePhoneList, then returns the
 * rewritten string. When no data is found, a token is mostly left in place. Some methods read the
 * enclosing class's issueId field rather than a parameter, so that field must be set before they
 * run.
 */
using Microsoft.ApplicationInsights;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using System.Web;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    public partial class IssueAction
    {
        /// <summary>
        /// Substitutes the issue's stored recipient fields verbatim, with no lookups. Each token is
        /// replaced only when its field is non-empty, otherwise it stays in the text. The three
        /// checks cannot interfere, because "@{RecipientMails}" ends in "}" and so is not a
        /// substring of "@{RecipientMailsBcc}" or "@{RecipientMailsCc}".
        /// </summary>
        private string ReplaceRecipientMailsPlaceholderFields(string to, Issue issue)
        {
            string result = to;

            if (result.Contains("@{RecipientMails}") && !string.IsNullOrEmpty(issue.RecipientMails))
            {
                result = result.Replace("@{RecipientMails}", issue.RecipientMails);
            }
            if (result.Contains("@{RecipientMailsBcc}") && !string.IsNullOrEmpty(issue.RecipientMailsBcc))
            {
                result = result.Replace("@{RecipientMailsBcc}", issue.RecipientMailsBcc);
            }
            if (result.Contains("@{RecipientMailsCc}") && !string.IsNullOrEmpty(issue.RecipientMailsCc))
            {
                result = result.Replace("@{RecipientMailsCc}", issue.RecipientMailsCc);
            }

            return result;
        }
        private async Task<string> ReplaceReporterOrganizationRecipientsPlaceholderFields(string to, Issue issue)
        {
            // A cheap gate on the bare name so that strings without the token skip the contact
            // lookups. "@{IssueReporterOrganizationalStructureManager}" also passes this gate, but
            // neither Replace below matches it, because of the closing brace.
            if (!to.Contains("IssueReporterOrganization")) { return to; }

            var orgId = issue.ReporterOrganizationId;
            // Without a reporter organization, both the email token and the phone token stay
            // unreplaced.
            if (orgId.HasValue)
            {
                // Both lookups run whenever an organization exists, even if only one of the two
                // token forms is present.
                to = to.Replace("@{IssueReporterOrganization}", string.Join(";",
                    await GetOrganizationContactEmailsList(new List<Guid>() { orgId.Value })));

                to = to.Replace("+{IssueReporterOrganization}", string.Join(";",
                    await GetOrganizationContactMobilePhoneList(new List<Guid>() { orgId.Value })));
            }

            return to;
        }
        private async Task<string> ReplaceReporterOrgStructureManagerPlaceholderField(string to)
        {
            // Null or empty input yields an empty string, never null.
            if (string.IsNullOrEmpty(to)) { return string.Empty; }
            string result = to;
            if (!to.Contains("@{IssueReporterOrganizationalStructureManager}")) { return result; }
            // Uses the issueId field, not the issue argument other methods take.
            var orgStructureId = await context.IssueRepository.GetIssueReporterOrganizationalStructureId(issueId);
            if (!orgStructureId.HasValue) { return result; }
            var managerId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureManagedById(orgStructureId.Value);
            // A manager on the reporter's own structure wins, so the parent walk below runs only
            // when that structure has no manager.
            if (managerId.HasValue)
            {
                result = result.Replace("@{IssueReporterOrganizationalStructureManager}", await context.PersonDAORepository.GetFirstPersonEmail(managerId.Value));
                return result;
            }

            // Climbs the parent chain to the nearest ancestor with a manager. Example: structure A
            // has no manager, its parent B has none, and B's parent C is managed by M, so the
            // token becomes M's first email. The loop stops when a structure has no parent or a
            // manager is found. If no ancestor has a manager, the token stays in the text.
            while (true)
            {
                orgStructureId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureParentId(orgStructureId.Value);
                if (!orgStructureId.HasValue) { break; }
                managerId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureManagedById(orgStructureId.Value);
                if (managerId.HasValue)
                {
                    result = result.Replace("@{IssueReporterOrganizationalStructureManager}", await context.PersonDAORepository.GetFirstPersonEmail(managerId.Value));
                    break;
                }
            }

            return result;
        }
        private async Task<string> ReplaceRecipientsPlaceholderFields_AssigneePersons(string to, Guid issueId)
        {
            if (string.IsNullOrEmpty(to)) { return string.Empty; }

            string result = to;
            // The two lookups below run only if some form of their token is present. The
            // unprefixed substring covers the "@", "+", "id" and "#" forms alike.
            Guid? lastAssignedPersonId = null;
            List<Guid> assigneePersonIds = new List<Guid>();
            if (result.Contains("{IssueAssigneePersons.LastAssigned}"))
            {
                lastAssignedPersonId = await context.IssueRepository.GetLastAssignedPersonId(issueId);
            }

            if (result.Contains("{IssueAssigneePersons.All}"))
            {
                assigneePersonIds = await context.IssueRepository.GetAssigneePersonIds(issueId);
            }
            // The "?." guards against a null list from the repository. An empty or missing list
            // leaves every ".All" token untouched.
            if (assigneePersonIds?.Count > 0 && result.Contains("@{IssueAssigneePersons.All}"))
            {
                result = result.Replace("@{IssueAssigneePersons.All}", string.Join(";",
                    await GetEmails(assigneePersonIds)));
            }
            if (lastAssignedPersonId.HasValue && result.Contains("@{IssueAssigneePersons.LastAssigned}"))
            {
                result = result.Replace("@{IssueAssigneePersons.LastAssigned}", string.Join(";",
                    await GetEmails(new List<Guid>() { lastAssignedPersonId.Value })));
            }

            if (assigneePersonIds?.Count > 0 && result.Contains("+{IssueAssigneePersons.All}"))
            {
                result = result.Replace("+{IssueAssigneePersons.All}", string.Join(";",
                    await GetMobilePhoneNumbers(assigneePersonIds)));
            }
            if (lastAssignedPersonId.HasValue && result.Contains("+{IssueAssigneePersons.LastAssigned}"))
            {
                result = result.Replace("+{IssueAssigneePersons.LastAssigned}", string.Join(";",
                    await GetMobilePhoneNumbers(new List<Guid>() { lastAssignedPersonId.Value })));
            }
            if (assigneePersonIds?.Count > 0 && result.Contains("id{IssueAssigneePersons.All}"))
            {
                result = result.Replace("id{IssueAssigneePersons.All}", string.Join(";", assigneePersonIds));
            }
            if (lastAssignedPersonId.HasValue && result.Contains("id{IssueAssigneePersons.LastAssigned}"))
            {
                // Nullable Guid ToString gives the plain Guid text here because HasValue was
                // checked.
                result = result.Replace("id{IssueAssigneePersons.LastAssigned}", lastAssignedPersonId.ToString() ?? "");
            }

            // Unlike every other token in this method, the "#" form never survives. It becomes the
            // identity id, or an empty string when the person has no identity (null Guid? ToString
            // is ""). When no last assignee exists, the else branch strips the token.
            if (lastAssignedPersonId.HasValue && result.Contains("#{IssueAssigneePersons.LastAssigned}"))
            {
                var lastAssignedPersonIdentityId = await context.UserIdentityRepository.GetFirstIdentityIdByPersonId(lastAssignedPersonId.Value);
                result = result.Replace("#{IssueAssigneePersons.LastAssigned}", lastAssignedPersonIdentityId.HasValue ? lastAssignedPersonIdentityId.Value.ToString() ?? "" : lastAssignedPersonIdentityId.ToString() ?? "");
            }
            else
            {
                result = result.Replace("#{IssueAssigneePersons.LastAssigned}", string.Empty);
            }

            return result;
        }
        private async Task<string> ReplaceObserversRecipientsPlaceholderFields(string to, Guid issueId)
        {
            // Gate on the bare name. A null to would throw here, so callers must pass a non-null
            // string.
            if (!to.Contains("IssueObservers")) { return to; }

            var issueObserverPersons = (await context.PersonDAORepository
                                                    .GetAllObserversOfIssueAsNoTracking(issueId)).Data;
            // The repository's order decides which observer counts as ".LastAssigned": the last
            // element of this list.
            var observerIds = issueObserverPersons.Select(x => x.Id).ToList();

            // With no observers, the ".All" and ".LastAssigned" tokens stay in the text, since
            // Last() would throw on an empty list.
            if (issueObserverPersons.Any())
            {
                to = to.Replace("@{IssueObservers.All}", string.Join(";", await GetEmails(observerIds)));
                to = to.Replace("@{IssueObservers.LastAssigned}", string.Join(";", await GetEmails(new[] { observerIds.Last() })));

                to = to.Replace("+{IssueObservers.All}", string.Join(";", await GetMobilePhoneNumbers(observerIds)));
                to = to.Replace("+{IssueObservers.LastAssigned}", string.Join(";", await GetMobilePhoneNumbers(new[] { observerIds.Last() })));

                to = to.Replace("id{IssueObservers.All}", string.Join(";", observerIds));
                // string.Join with a single Guid binds to the params object overload, so this
                // yields just that Guid's text.
                to = to.Replace("id{IssueObservers.LastAssigned}", string.Join(";", observerIds.Last()));
            }
            // Runs even with no observers. In that case the filtered list is empty and the token
            // stays.
            if (to.Contains("@{IssueObservers.AllWithoutIssueAuthorAndReporter}"))
            {
                var issueAuthorReporterIds = new List<Guid?>(2);
                issueAuthorReporterIds.Add(await context.IssueRepository.GetIssueAuthorId(issueId));
                issueAuthorReporterIds.Add(await context.IssueRepository.GetIssueReporterId(issueId));
                // Null author or reporter ids are dropped so that Except compares plain Guids.
                // Except also removes duplicate observer ids.
                var valid_issueAuthorReporterIds = issueAuthorReporterIds.Where(x => x.HasValue).Select(x => x.Value).ToList();
                // Example: observers {P1, P2, P3}, author P1, reporter null → emails of P2 and P3.
                // If only the author and reporter are observers, the token stays.
                var observerWithoutReporterIds = observerIds.Except(valid_issueAuthorReporterIds).ToList();
                if (observerWithoutReporterIds.Any())
                {
                    to = to.Replace("@{IssueObservers.AllWithoutIssueAuthorAndReporter}",
                        string.Join(";", await GetEmails(observerWithoutReporterIds)));
                }
            }

            if (to.Contains("@{IssueObservers.AllWithAgentRole}"))
            {
                var observerWithAgentRoleIds = new List<Guid>();
                // One role query per observer, so the cost grows with the observer count.
                foreach (var observerId in observerIds)
                {
                    if (await context.PersonDAORepository.HasAgentServiceDeskRole(observerId))
                    {
                        observerWithAgentRoleIds.Add(observerId);
                    }
                }
                if (observerWithAgentRoleIds.Any())
                {
                    to = to.Replace("@{IssueObservers.AllWithAgentRole}",
                        string.Join(";", await GetEmails(observerWithAgentRoleIds)));
                }
            }

            return to;
        }
        private async Task<string> ReplaceServiceCompanyRecipientsPlaceholderFields(string to)
        {
            // Like the other issueId-field methods, empty input returns an empty string.
            if (string.IsNullOrEmpty(to)) { return string.Empty; }

            string result = to;
            if (result.Contains("@{IssueServiceCompanies.All}"))
            {
                // Uses the issueId field. The "+" branch below repeats this query, so both forms
                // together cost two identical lookups.
                var serviceCompanyIds = await context.IssueRepository.GetServiceCompanyIds(issueId);
                if (serviceCompanyIds?.Count > 0)
                {
                    result = result.Replace("@{IssueServiceCompanies.All}", string.Join(";",
                        await GetOrganizationContactEmailsList(serviceCompanyIds)));
                }
            }
            if (result.Contains("@{IssueServiceCompanies.LastAssigned}"))
            {
                var serviceCompanyId = await context.IssueRepository.GetLastAssignedServiceCompanyId(issueId);
                if (serviceCompanyId.HasValue)
                {
                    // Reads the single company's contacts directly from ContactRepository rather
                    // than through the list helper used for ".All".
                    var serviceCompanyEmails = await context.ContactRepository
                        .GetOrganizationContactEmails(serviceCompanyId.Value);
                    result = result.Replace("@{IssueServiceCompanies.LastAssigned}", string.Join(";", serviceCompanyEmails));
                }
            }


            if (result.Contains("+{IssueServiceCompanies.All}"))
            {
                var serviceCompanyIds = await context.IssueRepository.GetServiceCompanyIds(issueId);
                if (serviceCompanyIds?.Count > 0)
                {
                    result = result.Replace("+{IssueServiceCompanies.All}", string.Join(";",
                        await GetOrganizationContactMobilePhoneList(serviceCompanyIds)));
                }
            }
            if (result.Contains("+{IssueServiceCompanies.LastAssigned}"))
            {
                var serviceCompanyId = await context.IssueRepository.GetLastAssignedServiceCompanyId(issueId);
                if (serviceCompanyId.HasValue)
                {
                    var serviceCompanyMobilePhones = await context.ContactRepository
                        .GetOrganizationContactMobilePhones(serviceCompanyId.Value);
                    result = result.Replace("+{IssueServiceCompanies.LastAssigned}", string.Join(";", serviceCompanyMobilePhones));
                }
            }

            return result;
        }
        private async Task<string> ReplaceAssigneeGroupRecipientsPlaceholderFields(string to, Issue issue)
        {
            // Both gates return the text unchanged, so no group lookups happen for issues without
            // an assignee group.
            if (!to.Contains("AssigneeGroup")) { return to; }
            if (!issue.AssigneeGroupId.HasValue) { return to; }

            var assigneeGroupMembers = (await context.PersonDAORepository
                                                        .GetAllUserGroupMembersAsNoTracking(issue.AssigneeGroupId.Value)).Data;
            var assigneeGroupMemberIds = assigneeGroupMembers.Select(x => x.Id).ToList();
            var assigneeGroupEmail = issue.AssigneeGroupId.HasValue
                ? await context.UserGroupRepository.GetUserGroupEmail(issue.AssigneeGroupId.Value)
                : null;

            // The "+" and "id" forms are replaced only when the group has members, otherwise they
            // remain.
            if (assigneeGroupMembers.Any())
            {
                to = to.Replace("+{AssigneeGroup}", string.Join(";", (await GetMobilePhoneNumbers(assigneeGroupMemberIds))));
                to = to.Replace("id{AssigneeGroup}", string.Join(";", (assigneeGroupMemberIds)));
            }
            // The group's own mailbox takes precedence over individual member emails for the "@"
            // form.
            if (!string.IsNullOrEmpty(assigneeGroupEmail))
            {
                to = to.Replace("@{AssigneeGroup}", assigneeGroupEmail);
            }
            else
            {
                // Falls back to member emails, and it runs even when the member list is empty, so
                // the "@" token is always replaced once this point is reached.
                to = to.Replace("@{AssigneeGroup}", string.Join(";", (await GetEmails(assigneeGroupMemberIds))));
            }


            return to;
        }
        private async Task<string> ReplaceResumingPlaceholderFields(string to, Issue issue)
        {
            if (!to.Contains("IssueResuming")) { return to; }

            // Whatever the repository returns is substituted as is. A null result removes the
            // token, because string.Replace treats a null new value as empty.
            to = to.Replace("@{IssueResuming}", await context.IssueRepository.GetIssueResumingEmail(issue.Id));

            return to;
        }
        private async Task<string> ReplaceObserverGroupRecipientsPlaceholderFields(string to, Issue issue)
        {
            var issueDAORepository = context.IssueRelationRepository;
            // The list holds the issue's own id, which the relation query takes as its filter.
            var observerGroupIds = new List<Guid> { issue.Id };

            // This lookup runs before the gate below, so it costs a query even when the text has
            // no observer-group token. Only the last relation in the returned order is used.
            var lastObserverGroupIds = (await issueDAORepository
                                                        .GetAllObserverGroupssOfIssueAsNoTracking(observerGroupIds)).LastOrDefault();
            var observerGroupId = lastObserverGroupIds?.UserGroupId;

            // No token or no observer group leaves the text unchanged.
            if (!to.Contains("ObserverGroup") || !observerGroupId.HasValue) { return to; }
            string result = to;

            var memberIds = await context.UserGroupRepository.GetPresentUserGroupMemberPersonIds(observerGroupId.Value);
            // "@{ObserverGroup}" is not a substring of "@{ObserverGroup.MembersWithAgentRole}",
            // because the brace differs from the dot, so replacing the plain form first does not
            // corrupt the longer one.
            if (memberIds != null && memberIds.Count > 0 && result.Contains("@{ObserverGroup}"))
                result = result.Replace("@{ObserverGroup}", string.Join(";", await GetEmails(memberIds)));

            if (memberIds != null && memberIds.Count > 0 && result.Contains("@{ObserverGroup.MembersWithAgentRole}"))
            {
                var _memberIds = new List<Guid>();
                // Keeps only members that hold the agent service desk role. If none do, the token
                // stays.
                foreach (var id in memberIds)
                {
                    if (await context.PersonDAORepository.HasAgentServiceDeskRole(id))
                    {
                        _memberIds.Add(id);
                    }
                }
                if (_memberIds.Count > 0)
                {
                    result = result.Replace("@{ObserverGroup.MembersWithAgentRole}", string.Join(";", await GetEmails(_memberIds)));
                }
            }

            if (memberIds != null && memberIds.Count > 0 && result.Contains("+{ObserverGroup}"))
                result = result.Replace("+{ObserverGroup}", string.Join(";", await GetMobilePhoneNumbers(memberIds)));

            if (memberIds != null && memberIds.Count > 0 && result.Contains("id{ObserverGroup}"))
                result = result.Replace("id{ObserverGroup}", string.Join(";", memberIds));

            return result;
        }
        private async Task<string> ReplaceRecipientsPlaceholderFields_IssueComments(string to, Guid issueId)
        {
            if (!to.Contains("IssueCommentAuthor")) { return to; }

            var comments = await context.IssueCommentRepository.GetIssueCommentPlaceholderFieldsDataList(issueId);
            // Without comments every comment-author token stays in place.
            if (!comments.Any()) { return to; }

            // The unprefixed check covers both the "@" and "id" forms. The last entry in the
            // repository's order is treated as the latest comment. A comment without an author
            // leaves both tokens.
            if (to.Contains("{IssueCommentAuthor.LastAdded}"))
            {
                if (comments.Last().AuthorId.HasValue)
                {
                    to = to.Replace("@{IssueCommentAuthor.LastAdded}", string.Join(";",
                        await GetEmails(new[] { comments.Last().AuthorId.Value })));
                    to = to.Replace("id{IssueCommentAuthor.LastAdded}", string.Join(";",
                        comments.Last().AuthorId.Value));
                }
            }

            return to;
        }
        private async Task<string> ReplaceRecipientsPlaceholderFields_Approvals(string to, Guid issueId)
        {
            if (!to.Contains("IssueApproval")) { return to; }

            var allApprovals = await context.IssueApprovalRepository.GetAllAsNoTrackingAsync(issueId);
            // Sorting by CreatedDate makes the last element the most recently created approval,
            // which ".LastAssigned" relies on.
            var approvals = allApprovals.OrderBy(x => x.CreatedDate).ToList();
            if (!approvals.Any()) { return to; }

            if (to.Contains("{IssueApprovalPerson.LastAssigned}"))
            {
                // When the newest approval has no approver, the "@", "+" and "id" forms all stay.
                // Only this token has all three forms; the later ones have just "@".
                var personId = approvals.LastOrDefault()?.ApprovalById;
                if (personId.HasValue)
                {
                    to = to.Replace("@{IssueApprovalPerson.LastAssigned}", string.Join(";", await GetEmails(new[] { personId.Value })));
                    to = to.Replace("+{IssueApprovalPerson.LastAssigned}", string.Join(";", await GetMobilePhoneNumbers(new[] { personId.Value })));
                    to = to.Replace("id{IssueApprovalPerson.LastAssigned}", string.Join(";", personId.Value));
                }
            }
            if (to.Contains("{IssueApprovalPerson.LastCanceled}"))
            {
                // Takes only the approver of the most recently canceled approval.
                var lastCanceledPersonId = approvals
                    .Where(x => x.CanceledDate.HasValue)
                    .OrderBy(x => x.CanceledDate)
                    .Select(x => x.ApprovalById)
                    .TakeLast(1)
                    .ToList();
                if (lastCanceledPersonId.Any())
                {
                    to = to.Replace("@{IssueApprovalPerson.LastCanceled}",
                        string.Join(";", await GetEmails(lastCanceledPersonId)));
                }
            }
            if (to.Contains("{IssueApprovalPerson.Pending}"))
            {
                // Pending means neither decided nor canceled. Example: A approved, B canceled, C
                // and D open → emails of C's and D's approvers, in creation order, with possible
                // duplicates if one person approves twice.
                var pendingPersonId = approvals
                    .Where(x => !x.ApprovedOrRejectedDate.HasValue && !x.CanceledDate.HasValue)
                    .Select(x => x.ApprovalById)
                    .ToList();
                if (pendingPersonId.Any())
                {
                    to = to.Replace("@{IssueApprovalPerson.Pending}",
                        string.Join(";", await GetEmails(pendingPersonId)));
                }
            }
            if (to.Contains("{IssueApprovalPerson.LastRemoved}"))
            {
                // A removed approval is looked up separately, since removed entries are not among
                // the approvals read above.
                var lastRemovedPersonId = await context.IssueApprovalRepository.GetLastRemovedApprovalPersonId(issueId);
                if (lastRemovedPersonId.HasValue)
                {
                    to = to.Replace("@{IssueApprovalPerson.LastRemoved}",
                        string.Join(";", await GetEmails(new[] { lastRemovedPersonId.Value })));
                }
            }

            return to;
        }
        private async Task<string> ReplaceRecipientsPlaceholderFields_IssueCommentMentions(string to, Guid issueId)
        {
            if (string.IsNullOrEmpty(to)) { return string.Empty; }
            string result = to;

            Guid? lastMentionedPersonId = null;
            // The repository is queried only if some form of the token is present. Otherwise the
            // Guid stays null and both branches below are skipped.
            if (result.Contains("{IssueCommentMentionsPerson.LastAdded}"))
            {
                lastMentionedPersonId = await context.IssueCommentMentions.GetLastMentionedPersonId(issueId);
            }

            if (lastMentionedPersonId.HasValue && result.Contains("@{IssueCommentMentionsPerson.LastAdded}"))
            {
                result = result.Replace("@{IssueCommentMentionsPerson.LastAdded}",
                    string.Join(";", await GetEmails(new List<Guid>() { lastMentionedPersonId.Value })));
            }
            if (lastMentionedPersonId.HasValue && result.Contains("id{IssueCommentMentionsPerson.LastAdded}"))
            {
                result = result.Replace("id{IssueCommentMentionsPerson.LastAdded}", lastMentionedPersonId.ToString() ?? "");
            }

            return result;
        }
        private async Task<string> ReplaceWorkflowFormRecipientsPlaceholderFields(string to)
        {
            if (string.IsNullOrEmpty(to)) { return string.Empty; }
            string result = to;
            // Uses the issueId field to find who must fill the latest workflow form.
            if (result.Contains("@{IssueWorkflowFormPerson.LastAdded}"))
            {
                var personId = await context.IssueRepository.GetLastAddedWorkflowFormToBeFillById(issueId);
                if (personId.HasValue)
                {
                    // Takes the one person's email list through a collection expression, but
                    // substitutes only its first address.
                    var workflowFormEmails = await GetEmails([personId.Value]);
                    // With no email found, the token is left in the text rather than removed.
                    if (workflowFormEmails.Count <= 0) { return result; }
                    result = result.Replace("@{IssueWorkflowFormPerson.LastAdded}", workflowFormEmails.FirstOrDefault());
                }
            }

            return result;
        }
    }
}
