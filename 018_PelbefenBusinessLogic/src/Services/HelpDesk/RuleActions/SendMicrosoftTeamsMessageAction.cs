/*
 * Turns a help-desk rule action into Microsoft Teams messages on the notification queue, or stores
 * the action as a rule action queue row. The constructor captures the parameters and the issue
 * list. AddToQueueAsync serializes those parameters into a RuleActionQueue row. DoActionAsync
 * expands each token of the To field into recipients grouped with the issues they concern; a token
 * is either a literal recipient or a placeholder for issue authors, reporters, assignees,
 * observers, service companies, approvers or workflow stage persons. SendMSTeamsMessage then fills
 * message placeholders, collects inline images referenced by cid, and enqueues one message per
 * address in that address's language.
 */
using HtmlAgilityPack;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Rule action that either queues itself through AddToQueueAsync or sends immediately through
    /// DoActionAsync, depending on how the caller uses IsQueuable.
    /// </summary>
    public class SendMicrosoftTeamsMessageAction : IssueAction, IRuleAction
    {
        /// <summary>
        /// Hides the base _params with the Teams-specific parameter type, so every member here
        /// reads and writes this instance rather than the base one.
        /// </summary>
        protected new SendMicrosoftTeamsMessageActionParams _params { get; private set; }
        /// <summary>
        /// Taken once from the parameters in the constructor. SendMSTeamsMessage later points
        /// _params.IssueIds at a new list, but this field keeps the original reference, so each
        /// token in DoActionAsync still queries the full original issue set.
        /// </summary>
        List<Guid> issueIds;
        private Guid RuleActionId { get; set; }
        private Guid? RuleId { get; set; }
        private readonly Microsoft.Extensions.Logging.ILogger logger;
        /// <summary>
        /// Copied from the parameters in the constructor; the class itself does not read it.
        /// </summary>
        public bool IsQueuable { get; set; } 
        /// <summary>
        /// Persists this action for later processing instead of sending now: the rule action
        /// definition supplies the identity fields, and the current parameters travel as JSON.
        /// </summary>
        public async Task AddToQueueAsync()
        {
            // GetAsync returns a collection, and only its first definition is used for the id,
            // code, name and module of the row.
            var ruleActionDefinitions = (await context.RuleActionDefinitionRepository.GetAsync(RuleActionId)).Data;
            var ruleActionDefinition = ruleActionDefinitions.FirstOrDefault();
            RuleActionQueue queue = new RuleActionQueue()
            {
                Id = Guid.NewGuid(),
                RuleActionDefinitionId = ruleActionDefinition.Id,
                ActionCode = ruleActionDefinition.ActionCode,
                Name = ruleActionDefinition.Name,
                Parameters = JsonConvert.SerializeObject(_params),
                Module = ruleActionDefinition.Module,
                IssueId = issueId,
                Status = 0,
                CreatedDate = DateTime.UtcNow,
                RuleDefinitionId = RuleId
            };

            // Nothing is stored until CommitAsync runs on the same context.
            await context.RuleActionQueueRepository.AddAsync(queue);
            await context.CommitAsync();

        }
        /// <summary>
        /// Stores the parameters and identifiers; the rule id may be null and is passed through to
        /// queue rows as is.
        /// </summary>
        public SendMicrosoftTeamsMessageAction(Guid issueId, SendMicrosoftTeamsMessageActionParams _params, DataAccess.Core.Context.DAOContext context, Guid ruleActionId, Guid? ruleId, Microsoft.Extensions.Logging.ILogger logger) : base(issueId, context)
        {
            this._params = _params;
            IsQueuable = _params.IsQueuable;

            RuleActionId = ruleActionId;
            RuleId = ruleId;
            this.logger = logger;
            
            // When no decoded translations are supplied, one is built from the plain Contents
            // text, so the send path always finds a translation object to read entries and text
            // from.
            if (this._params.ContentsTranslationsDecoded == null)
            {
                this._params.ContentsTranslationsDecoded = Pelbefen.Domain.Entities.Translations.Translation.Create("", _params.Contents,_params.Contents);
            }
            issueIds = _params.IssueIds;
        }
        #region Methods

        /// <summary>
        /// Sends the message once per resolved recipient group. Each distinct token of To is
        /// handled separately, and a placeholder token is resolved from the stored issues into
        /// email addresses paired with the issue IDs that concern them.
        /// </summary>
        public async Task DoActionAsync()
        {
            // One notification queue service, on the shared context, serves every send in this
            // call.
            Pelbefen.BusinessLogic.Core.Services.NotificationQueueService s = new Pelbefen.BusinessLogic.Core.Services.NotificationQueueService(context);
            // Tokens are split on both separators and exact duplicates are dropped, but they are
            // not trimmed: "A;B,A" gives "A" and "B", while "A" and " A" both stay.
            var list = _params.To.Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Distinct();
            foreach (var to in list)
            {
               // SendMSTeamsMessage reads _params.To and writes back To and IssueIds, so each
               // later send starts from whatever the previous send left there.
               _params.To = to;
                // Branches are tested in order with Contains, so the first placeholder found in a
                // token decides how it is resolved and any other placeholder in that token is
                // ignored.
                if (to.Contains("@{IssueAuthor}"))
                {
                    var issues = (await context.IssueRepository.GetAllAsNoTrackingAsync(issueIds)).Data;
                    // Grouping by author gives one message per author covering all their issues;
                    // for example, issues I1 and I2 by P1 and I3 by P2 produce two sends, [I1, I2]
                    // and [I3].
                    var personIssues = issues.GroupBy(x => x.AuthorId)
                                              .Select(x => new { Key = x.Key, IssueIds = x.Select(y => y.Id).ToList() });
                    foreach (var pid in personIssues)
                    {
                        // Only the first contact of the person is used; people with no contact or
                        // an empty email address are skipped without a message.
                        var contact = (await context.ContactRepository.GetAllForPersonAsync(pid.Key.GetValueOrDefault())).Data.FirstOrDefault();
                        if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                        {
                            _params.To = contact.EmailAddress;
                            await SendMSTeamsMessage(s, pid.IssueIds);
                        }
                    }
                }
                else if (to.Contains("@{AssigneeGroup}"))
                {
                    var issues = (await context.IssueRepository.GetAllAsNoTrackingAsync(issueIds)).Data;
                    // Issues without an assignee group are dropped, and every group member with an
                    // email gets a separate send per group, so a person in two matching groups
                    // receives two messages.
                    var personIssues = issues.Where(x => x.AssigneeGroupId.HasValue)
                    .GroupBy(x => x.AssigneeGroupId)
                    .Select(x => new { Key = x.Key, IssueIds = x.Select(y => y.Id).ToList() });
                    foreach (var pid in personIssues)
                    {
                        var members = (await context.PersonDAORepository.GetAllUserGroupMembersAsNoTracking(pid.Key.GetValueOrDefault())).Data;
                        if (members != null && members.Any())
                        {
                            foreach (var member in members)
                            {
                                var contact = (await context.ContactRepository.GetAllForPersonAsync(member.Id)).Data.FirstOrDefault();
                                if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                                {
                                    _params.To = contact.EmailAddress;
                                    await SendMSTeamsMessage(s, pid.IssueIds);
                                }
                            }
                        }
                    }
                }
                else if (to.Contains("@{IssueReporter}"))
                {
                    var issues = (await context.IssueRepository.GetAllAsNoTrackingAsync(issueIds)).Data;
                    // Same per-person grouping as for authors, keyed on the reporter.
                    var personIssues = issues.GroupBy(x => x.ReporterId)
                                              .Select(x => new { Key = x.Key, IssueIds = x.Select(y => y.Id).ToList() });
                    foreach (var pid in personIssues)
                    {
                        var contact = (await context.ContactRepository.GetAllForPersonAsync(pid.Key.GetValueOrDefault())).Data.FirstOrDefault();
                        if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                        {
                            _params.To = contact.EmailAddress;
                            await SendMSTeamsMessage(s, pid.IssueIds);
                        }
                    }
                }
                else if (to.Contains("@{IssueReporterOrganization}"))
                {
                    var issues = (await context.IssueRepository.GetAllAsNoTrackingAsync(issueIds)).Data;
                    var organizationIssues = issues.GroupBy(x => x.ReporterOrganizationId)
                                              .Select(x => new { Key = x.Key, IssueIds = x.Select(y => y.Id).ToList() });
                    foreach (var org in organizationIssues)
                    {
                        // Organizations are reached through their first directly related contact,
                        // queried with a default DataQuery.
                        var contact = (await context.ContactRepository.GetAllForOrganizationDirectlyRelated(org.Key.GetValueOrDefault(), new DataQuery())).Data.FirstOrDefault();
                        if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                        {
                            _params.To = contact.EmailAddress;
                            await SendMSTeamsMessage(s, org.IssueIds);
                        }
                    }
                }
                else if(to.Contains("@{IssueAssigneePersons.All}"))
                {
                    var relations = await context.IssueRelationRepository.GetAllAssigneePersonsOfIssueAsNoTracking(issueIds);
                    var personRelationships = relations
                        .GroupBy(x => x.PersonId)                        
                        .Select(x => new { Key = x.Key, IssueIds = x.Select(y => y.IssueId.Value).ToList() });
                    foreach (var pid in personRelationships)
                    {
                        var contact = (await context.ContactRepository.GetAllForPersonAsync(pid.Key.GetValueOrDefault())).Data.FirstOrDefault();
                        if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                        {
                            _params.To = contact.EmailAddress;
                            await SendMSTeamsMessage(s, pid.IssueIds);
                        }
                    }
                }
                else if (to.Contains("@{IssueAssigneePersons.LastAssigned}"))
                {
                    var relations = await context.IssueRelationRepository.GetAllAssigneePersonsOfIssueAsNoTracking(issueIds);
                    var personRelationships = relations
                        .Where(x => x.CreatedDate == relations.Where(y => y.PersonId == x.PersonId && y.IssueId == x.IssueId).Max(y => y.CreatedDate))
                        .ToList()
                        .GroupBy(x => x.PersonId)
                        .Select(x => new { Key = x.Key, IssueIds = x.Select(y => y.IssueId.Value).ToList() });
                    foreach (var pid in personRelationships)
                    {
                        var contact = (await context.ContactRepository.GetAllForPersonAsync(pid.Key.GetValueOrDefault())).Data.FirstOrDefault();
                        if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                        {
                            _params.To = contact.EmailAddress;
                            await SendMSTeamsMessage(s, pid.IssueIds);
                        }
                    }
                }
                else if (to.Contains("@{IssueObservers.All}"))
                {
                    var relations = await context.IssueRelationRepository.GetAllObserversOfIssueAsNoTracking(issueIds);
                    var personRelationships = relations
                        .GroupBy(x => x.PersonId)
                        .Select(x => new { Key = x.Key, IssueIds = x.Select(y => y.IssueId.Value).ToList() });
                    foreach (var pid in personRelationships)
                    {
                        var contact = (await context.ContactRepository.GetAllForPersonAsync(pid.Key.GetValueOrDefault())).Data.FirstOrDefault();
                        if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                        {
                            _params.To = contact.EmailAddress;
                            await SendMSTeamsMessage(s, pid.IssueIds);
                        }
                    }
                }
                else if (to.Contains("@{IssueObservers.LastAssigned}"))
                {
                    var relations = await context.IssueRelationRepository.GetAllObserversOfIssueAsNoTracking(issueIds);
                    var personRelationships = relations
                         .Where(x => x.CreatedDate == relations.Where(y => y.PersonId == x.PersonId && y.IssueId == x.IssueId).Max(y => y.CreatedDate))
                         .ToList()
                         .GroupBy(x => x.PersonId)
                         .Select(x => new { Key = x.Key, IssueIds = x.Select(y => y.IssueId.Value).ToList() });
                    foreach (var pid in personRelationships)
                    {
                        var contact = (await context.ContactRepository.GetAllForPersonAsync(pid.Key.GetValueOrDefault())).Data.FirstOrDefault();
                        if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                        {
                            _params.To = contact.EmailAddress;
                            await SendMSTeamsMessage(s, pid.IssueIds);
                        }
                    }
                }
                else if (to.Contains("@{IssueServiceCompanies.All}"))
                {
                    var relations = await context.IssueRelationRepository.GetAllServiceCompaniesOfIssueAsNoTracking(issueIds);
                    var organizationRelationships = relations
                        .GroupBy(x => x.OrganizationId)
                        .Select(x => new { Key = x.Key, IssueIds = x.Select(y => y.IssueId.Value).ToList() });
                    foreach (var msg in organizationRelationships)
                    {
                        var contact = (await context.ContactRepository.GetAllForOrganizationDirectlyRelated(msg.Key.GetValueOrDefault(), new DataQuery())).Data.FirstOrDefault();
                        if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                        {
                            _params.To = contact.EmailAddress;
                            await SendMSTeamsMessage(s, msg.IssueIds);
                        }
                    }
                }
                else if (to.Contains("@{IssueServiceCompanies.LastAssigned}"))
                {
                    var relations = await context.IssueRelationRepository.GetAllServiceCompaniesOfIssueAsNoTracking(issueIds);
                    var organizationRelationships = relations
                        .Where(x => x.CreatedDate == relations.Where(y => y.OrganizationId == x.OrganizationId && y.IssueId == x.IssueId).Max(y => y.CreatedDate))
                        .ToList()
                        .GroupBy(x => x.OrganizationId)
                        .Select(x => new { Key = x.Key, IssueIds = x.Select(y => y.IssueId.Value).ToList() });
                    foreach (var msg in organizationRelationships)
                    {
                        var contact = (await context.ContactRepository.GetAllForOrganizationDirectlyRelated(msg.Key.GetValueOrDefault(), new DataQuery())).Data.FirstOrDefault();
                        if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                        {
                            _params.To = contact.EmailAddress;
                            await SendMSTeamsMessage(s, msg.IssueIds);
                        }
                    }
                }
                else if (to.Contains("@{IssueApprovalPerson.LastAssigned}"))
                {
                    var approvals = await context.IssueApprovalRepository.GetAllAsNoTrackingAsync(issueIds);
                    var lastApprovals = approvals
                        .Where(x => x.CreatedDate == approvals.Where(y => 
                        y.IssueId == x.IssueId)
                        .Max(y => y.CreatedDate)).ToList();

                    var approvalPersons = lastApprovals
                        .GroupBy(x => x.ApprovalById)
                        .Select(x => new { Key = x.Key, IssueIds = x.Select(y => y.IssueId.Value).ToList() });
                    foreach (var f in approvalPersons)
                    {
                        // Uses the overload that takes a DataQuery and a null third argument, with
                        // the approver key passed directly.
                        var contact = (await context.ContactRepository.GetAllForPersonAsync(f.Key, new DataQuery(), null)).Data.FirstOrDefault();
                        if (contact != null && !string.IsNullOrEmpty(contact.EmailAddress))
                        {
                            _params.To = contact.EmailAddress;
                            await SendMSTeamsMessage(s, f.IssueIds);
                        }
                    }
                }
                else if (to.Contains("@{IssueApprovalPerson.Pending}"))
                {
                    // The repository returns pending approvals already grouped: Key is the
                    // approver, and Value is the list of issue IDs passed on as that send's issue
                    // set.
                    var pendingApprovals = await context.IssueApprovalRepository.GetAllPendingForIssuesGroupedByApprovalById(issueIds);
                    foreach (var pendingApproval in pendingApprovals)
                    {
                        // Only the person's first email is used; an empty result skips the
                        // approver.
                        var email = await context.PersonDAORepository.GetFirstPersonEmail(pendingApproval.Key);
                        if (!string.IsNullOrEmpty(email))
                        {
                            _params.To = email;
                            await SendMSTeamsMessage(s, pendingApproval.Value);
                        }
                    }
                }
                else if (to.Contains("@{IssueWorkflowStageActionPerson.Pending}"))
                {
                    // Same pattern as pending approvals, grouped by the person who is to process
                    // each pending workflow stage action.
                    var pendingActions = await context.IssueWorkflowStageActionRepository.GetAllPendingForIssuesGroupedByToBeProcessById(issueIds);
                    foreach (var pendingAction in pendingActions)
                    {
                        var email = await context.PersonDAORepository.GetFirstPersonEmail(pendingAction.Key);
                        if (!string.IsNullOrEmpty(email))
                        {
                            _params.To = email;
                            await SendMSTeamsMessage(s, pendingAction.Value);
                        }
                    }
                }
                else if (to.Contains("@{IssueWorkflowStageActionPerson.AllLastAddedForStage}"))
                {
                    // This branch works on the single base issueId, not the issue list. Each
                    // group's Value holds workflow stage action IDs, which are handed to
                    // placeholder replacement alongside [issueId].
                    var allLastAdded = await context.IssueWorkflowStageActionRepository.GetAllLastAddedForStageGroupedByToBeProcessById(issueId);
                    foreach (var lastAdded in allLastAdded)
                    {
                        var email = await context.PersonDAORepository.GetFirstPersonEmail(lastAdded.Key);
                        if (!string.IsNullOrEmpty(email))
                        {
                            _params.To = email;
                            await SendMSTeamsMessage(s, [issueId], lastAdded.Value);
                        }
                    }
                }
                else
                {
                    // A token without a known placeholder is sent as is: _params.To still holds
                    // the token itself, and the message covers every original issue.
                    await SendMSTeamsMessage(s, issueIds);
                }
            }
        }

        /// <summary>
        /// Builds and enqueues the Teams messages for one recipient string and issue set.
        /// Placeholders are resolved through the shared ReplacePlaceholderFields, inline cid images
        /// become file resource IDs, and addresses are grouped by language so each gets text and
        /// images in its language.
        /// </summary>
        private async Task SendMSTeamsMessage(NotificationQueueService s, List<Guid> selectedIssueIds, List<Guid> workflowStageActionIds = null)
        {
            MicrosoftTeamsMessageParameters teamsMessageParams = new MicrosoftTeamsMessageParameters();
            // The email parameter type is used so the shared placeholder replacement can run; the
            // subject is an empty translation and only the contents reach the Teams message.
            var uncommittedParams = new SendEmailActionParams()
            {
                ContentsTranslationsDecoded = this._params.ContentsTranslationsDecoded,
                SubjectTranslationsDecoded = Domain.Entities.Translations.Translation.Create("", "", "", ""),
                To = this._params.To,
                IssueIds = selectedIssueIds
            };
            // The returned parameters replace the local copy; their To, possibly changed by
            // replacement, is what later becomes _params.To and the recipient list.
            uncommittedParams = await this.ReplacePlaceholderFields(uncommittedParams, new(selectedIssueIds, workflowStageActionIds));
            var inlineFilesInfo = new List<(Shared.LanguageCode?, HtmlNode)>();
            // Null translations or translations without entries yield no inline images.
            if (uncommittedParams.ContentsTranslationsDecoded?.Entries?.Any() ?? false)
            {
                foreach (var entry in uncommittedParams.ContentsTranslationsDecoded.Entries)
                {
                    var images = entry.Text?.GetInlineImageHtmlNodes();
                    if (images != null)
                    {
                        // Each image node is tagged with the language of the entry it came from,
                        // so it can later be matched to recipients of that language.
                        inlineFilesInfo.AddRange(images.ConvertAll<(Shared.LanguageCode?, HtmlNode)>((x) =>
                        {
                            return (entry.LanguageCode, x);
                        }));
                    }
                }
            }
            List<(Shared.LanguageCode?, Guid)> inlineFileResourceIdsWithLanguageCodes = [];
            if (inlineFilesInfo?.Any() ?? false)
            {
                foreach (var inlineFileInfo in inlineFilesInfo)
                {
                    var preferedLanguage = inlineFileInfo.Item1;
                    var source = inlineFileInfo.Item2?.GetAttributeValue("src", null);
                    // Only images whose src carries a cid reference become inline files; other
                    // sources are ignored here and stay as they are in the message text.
                    if (source != null && source.Contains("cid:"))
                    {
                        // Every "cid:" occurrence is removed, and the remainder is used as the
                        // file resource key, for example "cid:abc" becomes "abc".
                        source = source.Replace("cid:", "");
                        var fr = context.FileResourceRepository.Get(source);
                        if (fr == null)
                        {
                            // An unknown resource key drops that image without failing the send.
                            continue;
                        }
                        // Resources that live in a file repository are reloaded through
                        // FileResourceService, and the Id of the returned resource is recorded.
                        if (fr.FileRepositoryId != null)
                        {
                            fr = await new FileResourceService(context).GetFileResource(fr);
                        }
                        inlineFileResourceIdsWithLanguageCodes.Add((preferedLanguage, fr.Id));
                    }
                }
            }

            this._params.To = uncommittedParams.To;
            this._params.IssueIds = selectedIssueIds;

            var issue = (await context.IssueRepository.GetAsync(issueIds.First(), new DataQuery())).Data.FirstOrDefault();
            // To is split again because the replaced value may contain several addresses;
            // duplicates are removed.
            var emailAddresses = this._params.To.Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Distinct().ToList();
            var applicationDefaultLanguage = await context.Configuration.GetApplicationDefaultLanguageAsync();
            // Returns pairs of a language and the addresses in it, computed with the application
            // default language passed in.
            var languagesOfEmailAddresses = context.PersonDAORepository.GetLanguageForMails(emailAddresses, applicationDefaultLanguage);
            foreach (var (preferedLanguage, _emailAddresses) in languagesOfEmailAddresses)
            {
                // && binds tighter than ||, so an image is included when it has no language or its
                // language matches this group; for a "de" group, images tagged "en" are left out
                // and untagged ones are kept.
                var inlineFilesForLanguage = inlineFileResourceIdsWithLanguageCodes.Where(x => x.Item1.HasValue && x.Item1 == preferedLanguage || !x.Item1.HasValue).Select(x => x.Item2).ToList();
                teamsMessageParams.CredentialId = this._params.CredentialId;
                // The text comes from the placeholder-replaced contents, picked for this group's
                // language.
                teamsMessageParams.Message = uncommittedParams.ContentsTranslationsDecoded.GetText(preferedLanguage);
                teamsMessageParams.IsHtml = this._params.IsHtml;
                teamsMessageParams.InlineFileResourceIds = inlineFilesForLanguage;
                // One parameters object is reused: credential, text, HTML flag and inline files
                // are reset per language group, and Recipients is replaced per address, so each
                // enqueue carries exactly one recipient.
                foreach (var emailAddress in _emailAddresses)
                {
                    teamsMessageParams.Recipients = new() { emailAddress };
                    await s.EnqueueMicrosoftTeamsMessage(teamsMessageParams);
                }
            }
        }
        #endregion


    }
}
