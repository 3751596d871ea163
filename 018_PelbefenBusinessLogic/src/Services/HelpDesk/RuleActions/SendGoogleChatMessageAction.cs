/*
 * Resolves who should receive a help-desk rule action's Google Chat message and enqueues one
 * message per resolved address, or stores the action in a queue table instead. The constructor
 * fills in missing subject and content translations and copies the issue list from the parameters.
 * AddToQueueAsync saves a JSON snapshot of those parameters. DoActionAsync splits the To field
 * into tokens, expands each placeholder token through the issues' relations, and calls
 * SendGoogleChatMessage once per found address with only that address's issues.
 * SendGoogleChatMessage renders placeholders, writes the results back into the shared _params
 * object, and passes one message per recipient to NotificationQueueService. Because _params.To is
 * overwritten before every send, each send is awaited before the next one starts.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Rule action that uses the single issueId held by IssueAction and also the issue list carried
    /// in its parameters.
    /// </summary>
    public class SendGoogleChatMessageAction : IssueAction, IRuleAction
    {
        /// <summary>
        /// Every issue the rule selected, taken from the parameters in the constructor; most
        /// placeholder branches group these issues by related person or organization.
        /// </summary>
        private List<Guid> issueIds;

        private readonly ILogger logger;

        /// <summary>
        /// One mutable parameter object shared by every method here: DoActionAsync and
        /// SendGoogleChatMessage overwrite To, IssueIds, RequestId and both translations while
        /// sending.
        /// </summary>
        protected SendGoogleChatMessageActionParams _params { get; private set; }
        private Guid RuleActionId { get; set; }
        private Guid? RuleId { get; set; }
        /// <summary>
        /// Copied from the parameters in the constructor and exposed through IRuleAction.
        /// </summary>
        public bool IsQueuable { get; set; }

        /// <summary>
        /// Persists this action as a RuleActionQueue row with status InProgress instead of sending
        /// anything now.
        /// </summary>
        public async Task AddToQueueAsync()
        {
            // The object initializer below dereferences this result, so a definition must exist
            // for RuleActionId.
            var ruleActionDefinition = (await context.RuleActionDefinitionRepository.GetAsync(RuleActionId)).Data.FirstOrDefault();
            // Parameters holds the whole _params object serialized with Newtonsoft.Json, including
            // any translations the constructor filled in.
            RuleActionQueue ruleActionQueue = new()
            {
                Id = Guid.NewGuid(),
                RuleActionDefinitionId = ruleActionDefinition.Id,
                ActionCode = ruleActionDefinition.ActionCode,
                Name = ruleActionDefinition.Name,
                Parameters = JsonConvert.SerializeObject(_params),
                Module = ruleActionDefinition.Module,
                IssueId = issueId,
                Status = (int)Pelbefen.Shared.ActionExecutionStatusEnum.InProgress,
                CreatedDate = DateTime.UtcNow,
                RuleDefinitionId = RuleId,
            };
            await context.RuleActionQueueRepository.AddAsync(ruleActionQueue);

            // AddAsync only stages the row; nothing is stored until this commit.
            await context.CommitAsync();
        }

        /// <summary>
        /// The constructor parameter named _params shadows the property, so this._params refers to
        /// the stored copy and _params to the argument, which is the same object.
        /// </summary>
        public SendGoogleChatMessageAction(Guid issueId, SendGoogleChatMessageActionParams _params, DAOContext context, Guid ruleActionId, Guid? ruleId, ILogger logger) : base(issueId, context)
        {
            this._params = _params;
            IsQueuable = _params.IsQueuable;
            RuleActionId = ruleActionId;
            RuleId = ruleId;
            this.logger = logger;
            // When no decoded translations were supplied, the plain Contents and Subject strings
            // are wrapped into Translation objects, so later code can always call GetText on both.
            if (this._params.ContentsTranslationsDecoded is null)
            {
                this._params.ContentsTranslationsDecoded = Translation.Create("", _params.Contents, _params.Contents);
            }
            if (this._params.SubjectTranslationsDecoded is null)
            {
                this._params.SubjectTranslationsDecoded = Translation.Create("", _params.Subject, _params.Subject);
            }
            // Keeps a reference to the parameters' list. SendGoogleChatMessage later replaces
            // _params.IssueIds with a subset, but this field still points to the full selection.
            issueIds = _params.IssueIds;
        }

        /// <summary>
        /// Chooses the recipients and sends. With no To value, one send covers all issues and
        /// target selection is left to SendGoogleChatMessage. Otherwise each distinct token is
        /// handled separately.
        /// </summary>
        public async Task DoActionAsync()
        {
            {
                // A single notification queue service is created and reused for every message this
                // call enqueues.
                var s = new Pelbefen.BusinessLogic.Core.Services.NotificationQueueService(context);

                if (_params.To != null)
                {
                    // Splits on both ';' and ',' and drops empty entries. For example,
                    // "a@x;;b@x,a@x" gives a@x and b@x. Split and ToList run before the loop, so
                    // later writes to _params.To do not change the tokens.
                    IEnumerable<string> recipients = _params.To.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Distinct();
                    foreach (string to in recipients)
                    {
                        // Plain tokens that match no placeholder fall through to the default send
                        // at the end of the loop and use this value as the address.
                        _params.To = to;
                        // A placeholder is detected with Contains, so the whole token is replaced
                        // by resolved addresses even if other text surrounds the marker. Each
                        // placeholder branch ends with continue, so only the first matching marker
                        // applies.
                        if (to.Contains("@{IssueAuthor}"))
                        {
                            // Issues are grouped by author so each author gets one message listing
                            // only their own issues. Only the first contact of each person is
                            // used, and people whose first contact has no email address are
                            // skipped.
                            var allIssues = (await context.IssueRepository.GetAllAsNoTrackingAsync(issueIds)).Data;
                            var authorGroups = allIssues.GroupBy(x => x.AuthorId)
                                        .Select(x => new { x.Key, IssueIds = x.Select(y => y.Id).ToList() });

                            foreach (var authorGroup in authorGroups)
                            {
                                var contacts = (await context.ContactRepository.GetAllForPersonAsync(authorGroup.Key.GetValueOrDefault())).Data;
                                var contact = contacts.FirstOrDefault();
                                if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                                {
                                    _params.To = contact.EmailAddress;
                                    await SendGoogleChatMessage(s, authorGroup.IssueIds);
                                }
                            }

                            continue;
                        }


                        // Every member of an issue's assignee group gets a message covering that
                        // group's issues. A person who belongs to two matching groups gets two
                        // separate messages.
                        if (to.Contains("@{AssigneeGroup}"))
                        {
                            var allIssues = (await context.IssueRepository.GetAllAsNoTrackingAsync(issueIds)).Data;
                            // Issues without an assignee group are dropped here rather than being
                            // grouped under a null key.
                            var assigneeGroups = allIssues.Where(x => x.AssigneeGroupId is not null)
                                        .GroupBy(x => x.AssigneeGroupId)
                                        .Select(x => new { x.Key, IssueIds = x.Select(y => y.Id).ToList() });

                            foreach (var assigneeGroupInternal in assigneeGroups)
                            {
                                var assigneesGr = await context.PersonDAORepository.GetAllUserGroupMembersAsNoTracking(assigneeGroupInternal.Key.GetValueOrDefault());
                                var assignees = assigneesGr.Data;
                                if (assignees is not null && assignees.Any())
                                {
                                    foreach (var assignee in assignees)
                                    {
                                        var contacts = (await context.ContactRepository.GetAllForPersonAsync(assignee.Id)).Data;
                                        var contact = contacts.FirstOrDefault();
                                        if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                                        {
                                            _params.To = contact.EmailAddress;
                                            await SendGoogleChatMessage(s, assigneeGroupInternal.IssueIds);
                                        }
                                    }
                                }

                            }

                            continue;
                        }

                        // Same pattern as the author branch, but keyed on ReporterId.
                        if (to.Contains("@{IssueReporter}"))
                        {
                            var allIssues = (await context.IssueRepository.GetAllAsNoTrackingAsync(issueIds)).Data;
                            var authorGroups = allIssues.GroupBy(x => x.ReporterId)
                                        .Select(x => new { x.Key, IssueIds = x.Select(y => y.Id).ToList() });

                            foreach (var authorGroup in authorGroups)
                            {
                                var contacts = (await context.ContactRepository.GetAllForPersonAsync(authorGroup.Key.GetValueOrDefault())).Data;
                                var contact = contacts.FirstOrDefault();
                                if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                                {
                                    _params.To = contact.EmailAddress;
                                    await SendGoogleChatMessage(s, authorGroup.IssueIds);
                                }
                            }

                            continue;
                        }

                        // Organizations are reached through their directly related contacts, and
                        // only the first of those contacts is messaged.
                        if (to.Contains("@{IssueReporterOrganization}"))
                        {
                            var allIssues = (await context.IssueRepository.GetAllAsNoTrackingAsync(issueIds)).Data;
                            var organizationGroups = allIssues.GroupBy(x => x.ReporterOrganizationId)
                                        .Select(x => new { x.Key, IssueIds = x.Select(y => y.Id).ToList() });

                            foreach (var organizationGroup in organizationGroups)
                            {
                                var contacts = (await context.ContactRepository.GetAllForOrganizationDirectlyRelated(organizationGroup.Key.GetValueOrDefault(), new DataQuery())).Data;
                                var contact = contacts.FirstOrDefault();
                                if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                                {
                                    _params.To = contact.EmailAddress;
                                    await SendGoogleChatMessage(s, organizationGroup.IssueIds);
                                }
                            }

                            continue;
                        }

                        // Uses the issues' assignee-person relation rows rather than fields on the
                        // issue. IssueId.Value assumes every returned relation row has an issue
                        // id.
                        if (to.Contains("@{IssueAssigneePersons.All}"))
                        {
                            var issueRelations = (await context.IssueRelationRepository.GetAllAssigneePersonsOfIssueAsNoTracking(issueIds));

                            // A person assigned to several selected issues is messaged once, with
                            // all of those issue ids.
                            var authorGroups = issueRelations
                                    .GroupBy(x => x.PersonId)
                                    .Select(x => new
                                    {
                                        x.Key,
                                        IssueIds = x.Select(y => y.IssueId.Value).ToList()
                                    });

                            foreach (var authorGroup in authorGroups)
                            {
                                var contacts = (await context.ContactRepository.GetAllForPersonAsync(authorGroup.Key.GetValueOrDefault())).Data;
                                var contact = contacts.FirstOrDefault();
                                if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                                {
                                    _params.To = contact.EmailAddress;
                                    await SendGoogleChatMessage(s, authorGroup.IssueIds);
                                }
                            }


                            continue;
                        }

                        // Uses the same relations as the All variant, narrowed by the filter
                        // below.
                        if (to.Contains("@{IssueAssigneePersons.LastAssigned}"))
                        {
                            var relations = (await context.IssueRelationRepository.GetAllAssigneePersonsOfIssueAsNoTracking(issueIds));

                            var authorGroups = relations.Where(x => x.CreatedDate == relations.Where(y => y.PersonId == x.PersonId && y.IssueId == x.IssueId).Max(y => y.CreatedDate)).GroupBy(x => x.PersonId)
                                                    .Select(x => new
                                                    {
                                                        x.Key,
                                                        IssueIds = x.Select(y => y.IssueId.Value).ToList()
                                                    });

                            foreach (var authorGroup in authorGroups)
                            {
                                var contacts = (await context.ContactRepository.GetAllForPersonAsync(authorGroup.Key.GetValueOrDefault())).Data;
                                var contact = contacts.FirstOrDefault();
                                if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                                {
                                    _params.To = contact.EmailAddress;
                                    await SendGoogleChatMessage(s, authorGroup.IssueIds);
                                }
                            }


                            continue;
                        }

                        // Same as the assignee-person branch, using observer relations.
                        if (to.Contains("@{IssueObservers.All}"))
                        {
                            var issueRelations = (await context.IssueRelationRepository.GetAllObserversOfIssueAsNoTracking(issueIds));

                            var observerGroups = issueRelations
                                    .GroupBy(x => x.PersonId)
                                    .Select(x => new
                                    {
                                        x.Key,
                                        IssueIds = x.Select(y => y.IssueId.Value).ToList()
                                    });

                            foreach (var observerGroup in observerGroups)
                            {
                                var contacts = (await context.ContactRepository.GetAllForPersonAsync(observerGroup.Key.GetValueOrDefault())).Data;
                                var contact = contacts.FirstOrDefault();
                                if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                                {
                                    _params.To = contact.EmailAddress;
                                    await SendGoogleChatMessage(s, observerGroup.IssueIds);
                                }
                            }


                            continue;
                        }

                        if (to.Contains("@{IssueObservers.LastAssigned}"))
                        {
                            var relations = (await context.IssueRelationRepository.GetAllObserversOfIssueAsNoTracking(issueIds));

                            // Same newest-row-per-person-and-issue filter as the assignee
                            // LastAssigned branch, applied to observers.
                            var observerGroups = relations.Where(x => x.CreatedDate == relations.Where(y => y.PersonId == x.PersonId && y.IssueId == x.IssueId).Max(y => y.CreatedDate)).GroupBy(x => x.PersonId)
                                        .Select(x => new
                                        {
                                            x.Key,
                                            IssueIds = x.Select(y => y.IssueId.Value).ToList()
                                        });

                            foreach (var observerGroup in observerGroups)
                            {
                                var contacts = (await context.ContactRepository.GetAllForPersonAsync(observerGroup.Key.GetValueOrDefault())).Data;
                                var contact = contacts.FirstOrDefault();
                                if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                                {
                                    _params.To = contact.EmailAddress;
                                    await SendGoogleChatMessage(s, observerGroup.IssueIds);
                                }
                            }


                            continue;
                        }

                        // Service-company relations are grouped by organization and resolved
                        // through the organization's first directly related contact.
                        if (to.Contains("@{IssueServiceCompanies.All}"))
                        {
                            var issueRelations = (await context.IssueRelationRepository.GetAllServiceCompaniesOfIssueAsNoTracking(issueIds));

                            var organizationGroups = issueRelations
                                    .GroupBy(x => x.OrganizationId)
                                    .Select(x => new
                                    {
                                        x.Key,
                                        IssueIds = x.Select(y => y.IssueId.Value).ToList()
                                    });


                            foreach (var organizationGroup in organizationGroups)
                            {
                                var contacts = (await context.ContactRepository.GetAllForOrganizationDirectlyRelated(organizationGroup.Key.GetValueOrDefault(), new DataQuery())).Data;
                                var contact = contacts.FirstOrDefault();
                                if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                                {
                                    _params.To = contact.EmailAddress;
                                    await SendGoogleChatMessage(s, organizationGroup.IssueIds);
                                }
                            }


                            continue;
                        }

                        if (to.Contains("@{IssueServiceCompanies.LastAssigned}"))
                        {
                            var relations = (await context.IssueRelationRepository.GetAllServiceCompaniesOfIssueAsNoTracking(issueIds));

                            // Keeps the newest relation row per organization and issue, then
                            // groups by organization.
                            var organizationGroups = relations.Where(x => x.CreatedDate == relations.Where(y => y.OrganizationId == x.OrganizationId && y.IssueId == x.IssueId).Max(y => y.CreatedDate)).GroupBy(x => x.OrganizationId)
                                       .Select(x => new
                                       {
                                           x.Key,
                                           IssueIds = x.Select(y => y.IssueId.Value).ToList()
                                       });

                            foreach (var organizationGroup in organizationGroups)
                            {
                                var contacts = (await context.ContactRepository.GetAllForOrganizationDirectlyRelated(organizationGroup.Key.GetValueOrDefault(), new DataQuery())).Data;
                                var contact = contacts.FirstOrDefault();
                                if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                                {
                                    _params.To = contact.EmailAddress;
                                    await SendGoogleChatMessage(s, organizationGroup.IssueIds);
                                }
                            }


                            continue;
                        }

                        if (to.Contains("@{IssueApprovalPerson.LastAssigned}"))
                        {
                            var approvals = await context.IssueApprovalRepository.GetAllAsNoTrackingAsync(issueIds);

                            // Unlike the relation branches, the newest approval is chosen per
                            // issue only, across all approvers. For example, approvals by A at t1
                            // and by B at t2 on one issue leave only B's approval.
                            var lastApprovals = approvals.Where(x => x.CreatedDate == approvals.Where(y => y.IssueId == x.IssueId).Max(y => y.CreatedDate)).ToList();

                            //group approvals by approver ID
                            var approvalGroups = lastApprovals
                                    .GroupBy(x => x.ApprovalById)
                                    .Select(x => new
                                    {
                                        x.Key,
                                        IssueIds = x.Select(y => y.IssueId.Value).ToList()
                                    });

                            // The approver key is passed directly, without GetValueOrDefault,
                            // together with an empty DataQuery.
                            foreach (var approvalGroup in approvalGroups)
                            {
                                var contacts = (await context.ContactRepository.GetAllForPersonAsync(approvalGroup.Key, new DataQuery())).Data;
                                var contact = contacts.FirstOrDefault();
                                if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                                {
                                    _params.To = contact.EmailAddress;
                                    await SendGoogleChatMessage(s, approvalGroup.IssueIds);
                                }
                            }

                            continue;
                        }

                        // The repository returns pairs whose Key is an approver and whose Value is
                        // the list of issue ids still waiting for that approver. The email comes
                        // from GetFirstPersonEmail instead of a contact list.
                        if (to.Contains("@{IssueApprovalPerson.Pending}"))
                        {
                            //all persons whose approval is still pending
                            var pendingApprovalGroups = await context.IssueApprovalRepository.GetAllPendingForIssuesGroupedByApprovalById(issueIds);

                            foreach (var approval in pendingApprovalGroups)
                            {
                                var email = await context.PersonDAORepository.GetFirstPersonEmail(approval.Key);
                                if (!string.IsNullOrEmpty(email))
                                {
                                    _params.To = email;
                                    await SendGoogleChatMessage(s, approval.Value);
                                }
                            }
                            continue;
                        }

                        // Pending workflow-stage actions are grouped by the person who must
                        // process them, and each person's issue list is sent in the same way.
                        if (to.Contains("@{IssueWorkflowStageActionPerson.Pending}"))
                        {
                            var pendingActionGroups = await context.IssueWorkflowStageActionRepository.GetAllPendingForIssuesGroupedByToBeProcessById(issueIds);

                            foreach (var action in pendingActionGroups)
                            {
                                var email = await context.PersonDAORepository.GetFirstPersonEmail(action.Key);
                                if (!string.IsNullOrEmpty(email))
                                {
                                    _params.To = email;
                                    await SendGoogleChatMessage(s, action.Value);
                                }
                            }
                            continue;
                        }

                        // Works only on the single issueId from IssueAction, not on the selected
                        // list.
                        if (to.Contains("@{IssueWorkflowStageActionPerson.AllLastAddedForStage}"))
                        {
                            var pendingActionGroups = await context.IssueWorkflowStageActionRepository.GetAllLastAddedForStageGroupedByToBeProcessById(issueId);

                            foreach (var action in pendingActionGroups)
                            {
                                var email = await context.PersonDAORepository.GetFirstPersonEmail(action.Key);
                                if (!string.IsNullOrEmpty(email))
                                {
                                    _params.To = email;
                                    // The action ids in action.Value are passed as workflow stage
                                    // action ids so the placeholder pass can refer to those
                                    // specific actions.
                                    await SendGoogleChatMessage(s, [issueId], action.Value);
                                }
                            }
                            continue;
                        }

                        // by default send to all selected issues
                        await SendGoogleChatMessage(s, issueIds);
                    }
                }
                else
                {
                    // With no To value at all, _params.To stays null, and SendGoogleChatMessage
                    // takes its group or space branch.
                    await SendGoogleChatMessage(s, issueIds);
                }
            }
        }

        /// <summary>
        /// Renders one message for the given issues and enqueues it, either once for the configured
        /// group or space or once per address. The optional workflowStageActionIds only affect the
        /// first placeholder pass.
        /// </summary>
        private async Task SendGoogleChatMessage(NotificationQueueService s, List<Guid> selectedIssueIds, List<Guid>? workflowStageActionIds = null)
        {
            Pelbefen.BusinessLogic.Core.Services.GoogleChatMessageParameters emailParameters = new();

            // Placeholders are resolved on a copy of the templates restricted to selectedIssueIds,
            // so the text mentions only the issues this recipient is being told about.
            SendEmailActionParams sEP = new()
            {
                ContentsTranslationsDecoded = _params.ContentsTranslationsDecoded,
                SubjectTranslationsDecoded = _params.SubjectTranslationsDecoded,
                To = _params.To,
                IssueIds = selectedIssueIds
            };

            sEP = await ReplacePlaceholderFields(sEP, new(selectedIssueIds, workflowStageActionIds));

            // RequestId is passed through the same placeholder replacement by wrapping it as the
            // content of a throwaway Translation. The subject and recipient are empty because only
            // the processed content is read back.
            var initialPlaceholder = new SendEmailActionParams()
            {
                ContentsTranslationsDecoded = Translation.Create("a", _params.RequestId),
                SubjectTranslationsDecoded = Translation.Create("b", ""),
                To = ""
            };

            // This pass gets no workflow stage action ids, so only issue-level placeholders inside
            // RequestId are resolved.
            var processed = await ReplacePlaceholderFields(initialPlaceholder, new(selectedIssueIds, null));

            // The rendered values are written back into _params, where the enqueue code below
            // reads them.
            _params.ContentsTranslationsDecoded = sEP.ContentsTranslationsDecoded;
            _params.SubjectTranslationsDecoded = sEP.SubjectTranslationsDecoded;
            _params.To = sEP.To;
            _params.IssueIds = selectedIssueIds;

            // The rendered RequestId is taken in the current user's language, while titles and
            // messages below use the application default or each recipient's own language.
            _params.RequestId = processed.ContentsTranslationsDecoded.GetText(context.UserLanguage);

            var issue = (await context.IssueRepository.GetAsync(issueIds.First(), new DataQuery())).Data.FirstOrDefault();
            // recipients is null only when _params.To is null; the rendered To is split and
            // de-duplicated again because a placeholder pass may produce several addresses.
            var recipients = _params.To?.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Distinct().ToList();
            var language = await context.Configuration.GetApplicationDefaultLanguageAsync();
            // Without addresses, a single message is enqueued for the configured group recipient
            // and space, in the application default language.
            if (recipients == null)
            {
                emailParameters = new()
                {
                    CredentialId = _params.CredentialId,
                    RequestId = _params.RequestId,
                    Title = $"{_params.SubjectTranslationsDecoded.GetText(language)}",
                    Message = $"{_params.ContentsTranslationsDecoded.GetText(language)}",
                    GroupRecipient = _params.ToGroup,
                    SpaceId = _params.SpaceId,
                    SpaceType = _params.SpaceType
                };

                await s.EnqueueGoogleChatMessage(emailParameters);
            }
            else
            {
                // Addresses are grouped by language, with the default language passed in, so each
                // group gets its title and message rendered in that language.
                var groupedRecipients = context.PersonDAORepository.GetLanguageForMails(recipients, language);

                foreach (var (lang, mailsForLanguage) in groupedRecipients)
                {
                    emailParameters = new()
                    {
                        CredentialId = _params.CredentialId,
                        RequestId = _params.RequestId,
                        Title = $"{_params.SubjectTranslationsDecoded.GetText(lang)}",
                        Message = $"{_params.ContentsTranslationsDecoded.GetText(lang)}",
                        GroupRecipient = _params.ToGroup,
                        SpaceId = _params.SpaceId,
                        SpaceType = _params.SpaceType
                    };

                    // The template is saved before the inner loop, because each iteration
                    // overwrites emailParameters.RequestId with an address-specific value.
                    string? _reqId = emailParameters.RequestId;

                    foreach (var mFL in mailsForLanguage)
                    {
                        // "{RecipientId}" is replaced by the email address itself. For example,
                        // "req-{RecipientId}" becomes "req-a@x" for a@x.
                        emailParameters.RequestId = _reqId.Replace("{RecipientId}", $"{mFL}");

                        // Each enqueue has exactly one recipient, so every address gets its own
                        // RequestId.
                        emailParameters.Recipients = new List<string> { mFL };

                        await s.EnqueueGoogleChatMessage(emailParameters);
                    }
                }
            }
        }
    }
}
