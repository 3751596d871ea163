/*
 * Sends or queues rule-driven help-desk emails. AddToQueueAsync stores the action and its
 * JSON-serialized parameters in the rule action queue. DoActionAsync sends at once, either for one
 * issue through the public SendEmail or, when grouped, by turning each recipient token into a map
 * of addresses to issue sets and sending one mail per address through the private SendEmail. Every
 * send path resolves placeholders, collects inline images from cid: sources and picks a mailbox by
 * falling back from the issue's own mailbox to the default one and then to any. It then splits
 * recipients, removes excluded addresses and enqueues one message set per preferred language. The
 * static SendEmail overload sends a comment's subthread mail without any rule state.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Common.Reports;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

/// <summary>
/// Rule action that builds email messages from SendEmailActionParams and hands them to
/// NotificationQueueService; the instance keeps and changes its parameters while running, so one
/// instance serves one execution.
/// </summary>
public class SendEmailAction : Common.IssueAction, Common.IRuleAction
{
    /// <summary>
    /// Issue ids from the parameters; grouped sending merges them per recipient, and the private
    /// SendEmail reads its mailbox from the first of them.
    /// </summary>
    private List<Guid> issueIds;
    private readonly ILogger logger;
    private readonly ICallingUserService callingUserService;
    private readonly IStringLocalizer<Pelbefen.BusinessLogic.Common.SharedResource> localizer;
    private readonly IMapper mapper;
    private readonly IServiceProvider service;

    /// <summary>
    /// Changed during execution: DoActionAsync overwrites To for each recipient, and the public
    /// SendEmail replaces the whole object with its placeholder-resolved copy, so later reads see
    /// resolved values.
    /// </summary>
    protected SendEmailActionParams _params { get; private set; }
    private Guid RuleActionId { get; set; }

    private Guid? RuleId { get; set; }

    public bool IsQueuable { get; set; }

    /// <summary>
    /// Fills in missing translation sets so that GetText always has a set to read, then resolves
    /// the logger-independent services from the provider; GetRequiredService throws when a service
    /// is not registered.
    /// </summary>
    public SendEmailAction(Guid issueId, SendEmailActionParams _params, DAOContext context, Guid ruleActionId, Guid? ruleId, ILogger logger, IServiceProvider service) : base(issueId, context)
    {
        this._params = _params;
        IsQueuable = _params.IsQueuable;
        RuleActionId = ruleActionId;
        RuleId = ruleId;
        this.logger = logger;

        if (this._params.ContentsTranslationsDecoded == null)
        {
            // When no decoded content translations were supplied, builds them from the plain
            // Contents so SendEmail never reads a null set here.
            this._params.ContentsTranslationsDecoded = Translation.Create("", _params.Contents, _params.Contents);
        }

        if (this._params.SubjectTranslationsDecoded == null)
        {
            this._params.SubjectTranslationsDecoded = Translation.Create("", _params.Subject, _params.Subject);
        }

        // The list may be null for an ungrouped action; only the grouped path and the private
        // SendEmail iterate it.
        issueIds = _params.IssueIds;
        this.service = service;
        callingUserService = service.GetRequiredService<ICallingUserService>();
        localizer = service.GetRequiredService<IStringLocalizer<Pelbefen.BusinessLogic.Common.SharedResource>>();
        mapper = service.GetRequiredService<IMapper>();
    }

    /// <summary>
    /// Loads the rule action definition and copies its code, name and module into a queue entry
    /// that also carries the issue, the rule and the parameters as JSON, including the translation
    /// sets filled in by the constructor.
    /// </summary>
    public async Task AddToQueueAsync()
    {
        var def = (await context.RuleActionDefinitionRepository.GetAsync(RuleActionId)).Data.FirstOrDefault();

        var ques = new Domain.Entities.HelpDesk.RuleActionQueue
        {
            Id = Guid.NewGuid(),
            RuleActionDefinitionId = def.Id,
            ActionCode = def.ActionCode,
            Name = def.Name,
            Parameters = JsonConvert.SerializeObject(_params),
            Module = def.Module,
            IssueId = issueId,
            Status = 0,
            CreatedDate = DateTime.UtcNow,
            RuleDefinitionId = RuleId
        };

        await context.RuleActionQueueRepository.AddAsync(ques);

        // Saves the new queue entry through the same context that added it.
        await context.CommitAsync();
    }
    /// <summary>
    /// Chooses between single-issue and grouped sending; grouped sending resolves each To token to
    /// addresses and issue sets first, then sends once per collected address.
    /// </summary>
    public async Task DoActionAsync()
    {
        var s = new NotificationQueueService(context);
        if (!_params.IsGrouped)
        {
            await SendEmail(s);
            return;
        }

        // Splits on both separators, drops empty pieces and repeats without trimming:
        // "a@x;b@x,,a@x" gives ["a@x","b@x"], while " a@x" would stay a separate entry.
        var toEmails = _params.To.Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Distinct().ToList();
        var ccString = _params.CC;
        // CC is optional; when null the list stays null and every grouped mail goes out without
        // CC.
        var ccEmails = ccString?.Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Distinct().ToList();

        // Both maps are keyed by email address; workflow-stage recipients are kept apart because
        // they are rendered with a different grouping subject below.
        Dictionary<string, HashSet<Guid>> eMailAssignedIssues = [];
        Dictionary<string, HashSet<Guid>> eMailResponsibleContactIssues = [];
        foreach (var to in toEmails)
        {
            // Holds the current token while it is resolved; each send loop below sets To again
            // before sending.
            _params.To = to;

            // Reset for each token; the branches are exclusive and tested with Contains in this
            // order, so a token carrying two placeholders is resolved only by the first branch
            // that matches.
            Dictionary<Guid, List<Guid>> observerIssues = [];
            Dictionary<Guid, List<Guid>> organizationIssues = [];
            Dictionary<Guid, List<Guid>> responsibleContactIssues = [];

            if (to.Contains("@{IssueAuthor}"))
            {
                observerIssues = await context.IssueRepository.GetAllGroupedByAuthor(issueIds);
            }
            else if (to.Contains("@{AssigneeGroup}"))
            {
                // An assignee group is expanded to its members, and each member inherits the
                // group's issues.
                var groupIssues = await context.IssueRepository.GetAllGroupedByAssigneeGroup(issueIds);
                foreach (var groupIssue in groupIssues)
                {
                    var groupMemberIds = await context.PersonDAORepository.GetAllUserGroupMemberIds(groupIssue.Key);
                    foreach (var groupMemberId in groupMemberIds)
                    {
                        // A member found in several groups gets one merged list, with each issue
                        // id added only once.
                        if (observerIssues.ContainsKey(groupMemberId))
                        {
                            foreach (var issueId in groupIssue.Value)
                            {
                                if (!observerIssues[groupMemberId].Contains(issueId))
                                {
                                    observerIssues[groupMemberId].Add(issueId);
                                }
                            }

                            continue;
                        }

                        observerIssues.Add(groupMemberId, groupIssue.Value.ToList());
                    }
                }
            }
            else if (to.Contains("@{IssueReporter}"))
            {
                observerIssues = await context.IssueRepository.GetAllGroupedByReporter(issueIds);
            }
            else if (to.Contains("@{IssueReporterOrganization}"))
            {
                organizationIssues = await context.IssueRepository.GetAllGroupedByReporterOrganization(issueIds);
            }
            else if (to.Contains("@{IssueAssigneePersons.All}"))
            {
                observerIssues = await context.IssueRelationRepository.GetAllIssuesGroupedByAssigneePerson(issueIds);
            }
            else if (to.Contains("@{IssueAssigneePersons.LastAssigned}"))
            {
                observerIssues = await context.IssueRelationRepository.GetAllIssuesGroupedByLastAssignedAssigneePerson(issueIds);
            }
            else if (to.Contains("@{IssueObservers.All}"))
            {
                observerIssues = await context.IssueRelationRepository.GetAllIssuesGroupedByObserverPerson(issueIds);
            }
            else if (to.Contains("@{IssueObservers.LastAssigned}"))
            {
                observerIssues = await context.IssueRelationRepository.GetAllIssuesGroupedByLastAssignedObserverPerson(issueIds);
            }
            else if (to.Contains("@{IssueServiceCompanies.All}"))
            {
                organizationIssues = await context.IssueRelationRepository.GetAllIssuesGroupedByServiceCompany(issueIds);
            }
            else if (to.Contains("@{IssueServiceCompanies.LastAssigned}"))
            {
                organizationIssues = await context.IssueRelationRepository.GetAllIssuesGroupedByLastAssignedServiceCompany(issueIds);
            }
            else if (to.Contains("@{IssueApprovalPerson.LastAssigned}"))
            {
                observerIssues = await context.IssueApprovalRepository.GetAllForIssuesGroupedByLastAssignedApprovalById(issueIds);
            }
            else if (to.Contains("@{IssueApprovalPerson.Pending}"))
            {
                observerIssues = await context.IssueApprovalRepository.GetAllPendingForIssuesGroupedByApprovalById(issueIds);
            }
            else if (to.Contains("@{IssueWorkflowStageActionPerson.Pending}"))
            {
                observerIssues = await context.IssueWorkflowStageActionRepository.GetAllPendingForIssuesGroupedByToBeProcessById(issueIds);
            }
            else if (to.Contains("@{IssueWorkflowStageActionPerson.AllLastAddedForStage}"))
            {
                // This lookup uses the action's own issueId, and its result goes to the separate
                // responsible-contact map.
                responsibleContactIssues = await context.IssueWorkflowStageActionRepository.GetAllLastAddedForStageGroupedByToBeProcessById(issueId);
            }
            else
            {
                // A token without a known placeholder is taken as a literal address, trimmed, and
                // is given every issue id of the group.
                var emailTo = to?.Trim();

                if (!string.IsNullOrEmpty(emailTo))
                {
                    eMailAssignedIssues.TryAdd(emailTo, []);
                    eMailAssignedIssues[emailTo].UnionWith(issueIds);
                }

                continue;
            }

            foreach (var observerIssue in observerIssues)
            {
                // The deconstructed issueIds is local to this loop and holds only this person's
                // issues.
                var (personId, issueIds) = observerIssue;
                // Only the first contact of the person is used; a person with no contact or an
                // empty address is skipped.
                var email = (await context.ContactRepository.GetAllForPersonAsync(personId)).Data.FirstOrDefault()?.EmailAddress?.Trim();
                if (!string.IsNullOrEmpty(email))
                {
                    eMailAssignedIssues.TryAdd(email, []);
                    // Union merges issues when several tokens resolve to the same address, so that
                    // address still gets one mail.
                    eMailAssignedIssues[email].UnionWith(issueIds);
                }
            }

            foreach (var responsibleContactIssue in responsibleContactIssues)
            {
                var (personId, issueIds) = responsibleContactIssue;
                var email = (await context.ContactRepository.GetAllForPersonAsync(personId)).Data.FirstOrDefault()?.EmailAddress?.Trim();
                if (!string.IsNullOrEmpty(email))
                {
                    // TryAdd keeps the first set stored for an address; a later token that
                    // resolves to the same address does not add to it.
                    eMailResponsibleContactIssues.TryAdd(email, issueIds.ToHashSet());
                }
            }

            foreach (var organizationIssue in organizationIssues)
            {
                var (organisationId, issueIds) = organizationIssue;
                // Organisations are reached through their first directly related contact.
                var email = (await context.ContactRepository.GetAllForOrganizationDirectlyRelated(organisationId, new Pelbefen.Utilities.DataQueries.DataQuery())).Data.FirstOrDefault()?.EmailAddress?.Trim();
                if (!string.IsNullOrEmpty(email))
                {
                    eMailAssignedIssues.TryAdd(email, []);
                    eMailAssignedIssues[email].UnionWith(issueIds);
                }
            }
        }


        // Sends one mail per collected address, each grouping that address's issues; every one of
        // these mails gets the same CC list.
        foreach ((string email, HashSet<Guid> issueIdsSet) in eMailAssignedIssues)
        {
            _params.To = email;
            await SendEmail(s, ccEmails, new FieldsWithPlaceholdersOptions(FieldsWithPlaceholdersOptions.GroupingSubject.Issues, issueIdsSet.ToList()));
        }

        foreach ((string email, HashSet<Guid> issueIdsSet) in eMailResponsibleContactIssues)
        {
            _params.To = email;
            // Workflow-stage mails pass the action's issueId together with the id set gathered for
            // the address.
            await SendEmail(s, ccEmails, new FieldsWithPlaceholdersOptions(FieldsWithPlaceholdersOptions.GroupingSubject.WorkflowStageActions, [issueId], issueIdsSet));
        }
    }

    /// <summary>
    /// Grouped send. It resolves placeholders with the grouping options, collects inline images and
    /// chooses the mailbox from the first grouped issue. It then enqueues per language. No regular
    /// attachments, message id or IssueId header are set on this path.
    /// </summary>
    private async Task SendEmail(NotificationQueueService s, List<string>? recipientsCC, FieldsWithPlaceholdersOptions? options)
    {
        // A single MailParameters object is filled again for each language and recipient before
        // each enqueue.
        var mailboxConfig = new MailParameters();

        if (_params.AutoSubmitted)
        {
            mailboxConfig.MarkAutoSubmitted();
        }

        // Placeholders are replaced into a separate object; _params itself keeps the values set by
        // DoActionAsync.
        var replacedParams = await ReplacePlaceholderFields(_params, options);


        List<Guid>? issueWorkflowAttachments = null;
        List<Guid>? issueAttachments = null;

        // Collects (language, image node) pairs from the HTML of every content translation; gives
        // an empty list when there are no entries.
        var messageFiles = (replacedParams.ContentsTranslationsDecoded?.Entries is { } tE && tE.Any() ? tE.SelectMany(entry => entry.Text?.GetInlineImageHtmlNodes()?.ConvertAll(x => (entry.LanguageCode, x)) ?? []) : []).ToList();
        List<(LanguageCode? language, Guid attachmentId)> inlineImages = [];
        if (messageFiles?.Any() ?? false)
        {
            foreach (var (language, hmtlNode) in messageFiles)
            {
                // An image with src "cid:abc" is looked up as file resource "abc"; Replace removes
                // every "cid:" in the value.
                string? src = hmtlNode?.GetAttributeValue("src", null);
                if (src != null && src.Contains("cid:"))
                {
                    src = src.Replace("cid:", "");

                    var fileResource = context.FileResourceRepository.Get(src);
                    if(fileResource is null)
                    {
                        logger.LogError($"SendEmailAction (Issue {this.issueId}) - file named: {src} not found");
                        continue;
                    }

                    // A file stored in a file repository is reloaded through FileResourceService
                    // and skipped if that fails; a file without a repository id is logged but
                    // still attached.
                    if (fileResource.FileRepositoryId != null)
                    {
                        fileResource = await new FileResourceService(context).GetFileResource(fileResource);
                        if (fileResource == null)
                        {
                            logger.LogError($"SendEmailAction (Issue {this.issueId}) - file named: {src} not found on hard drive");
                            continue;
                        }
                    }
                    else
                    {
                        logger.LogError($"SendEmailAction (Issue {this.issueId}) - file {src} does FileRepositoryId specified");
                    }

                    // Records the image's language so that each language's mail later gets only
                    // its own images.
                    inlineImages.Add((language, fileResource.Id));
                    continue;
                }

                // Images whose src is missing or not a cid: reference are logged and not attached.
                logger.LogError($"SendEmailAction (Issue {this.issueId}) - file named: {src} has wrong src");
            }
        }
        // The mailbox is chosen from the first issue in the group.
        var issue = (await context.IssueRepository.GetAsync(issueIds.First(), new Pelbefen.Utilities.DataQueries.DataQuery())).Data.FirstOrDefault();
        var mailboxId = issue.MailBoxConfigurationId;

        // Fallback order: the issue's mailbox if its outgoing server is enabled, then the default
        // mailbox, then the first mailbox returned.
        var mail = (await context.MailboxConfiguration.GetAllAsync()).Data.FirstOrDefault(item => item.Id == mailboxId && item.IsOutgoingMailServerEnabled);
        if (mail == null)
        {
            mail = (await context.MailboxConfiguration.GetAllAsync()).Data.FirstOrDefault(item => item.IsDefault == true);
        }

        if (mail == null)
        {
            mail = (await context.MailboxConfiguration.GetAllAsync()).Data.FirstOrDefault();
        }

        var toEmails = replacedParams.To.Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Distinct().ToList();
        // A null exclusion list is read as empty.
        var excludedEmails = (replacedParams.ExcludedEmailAdressess ?? "").Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Distinct().ToList();
        // Except also removes duplicates and compares strings exactly: with To "a@x;b@x" and
        // excluded "b@x" the result is ["a@x"], but "B@x" would not be excluded.
        List<string> toEmailsWithoutExclusions = [.. toEmails.Except(excludedEmails)];
        var ccString = recipientsCC;
        List<string>? ccEmailsWithoutExclusions = ccString is not null ? [.. ccString.Except(excludedEmails)] : null;

        var defaultLanguage = await context.Configuration.GetApplicationDefaultLanguageAsync();
        // Recipients are grouped by preferred language, with defaultLanguage passed in, and the
        // loop sends once per language group.
        var missing = context.PersonDAORepository.GetLanguageForMails(toEmailsWithoutExclusions, defaultLanguage);
        foreach ((LanguageCode preferedLanguage, List<string>? recpients) in missing)        
        {
            // Images without a language go to every language and tagged ones only to their own:
            // with (pl, A) and (null, B), pl mails get A and B and en mails get B.
            var fileResourceIds = inlineImages.Where(x => x.language.HasValue ? x.language == preferedLanguage : true).Select(x => x.attachmentId).ToList();
            List<Guid>? inlineFileIds = null;
            if (issueAttachments?.Any() ?? false)
            {
                inlineFileIds ??= [];
                inlineFileIds.AddRange(issueAttachments);
            }
            if (fileResourceIds.Any())
            {
                inlineFileIds ??= [];
                inlineFileIds.AddRange(fileResourceIds);
            }

            mailboxConfig.MailboxConfigurationId = mail.Id;
            // Subject and body are taken from the translation set for the group's language.
            mailboxConfig.Title = replacedParams.SubjectTranslationsDecoded.GetText(preferedLanguage);
            mailboxConfig.Message = replacedParams.ContentsTranslationsDecoded.GetText(preferedLanguage);
            mailboxConfig.FileResourceIds = issueWorkflowAttachments;
            mailboxConfig.InlineFileResourceIds = inlineFileIds;

            // Either one mail lists all recipients of the language group, or each recipient gets a
            // separate mail; in the second case CC addresses get one copy per recipient.
            if (_params.PreferSingleMailWithMultipleRecipients)
            {
                mailboxConfig.Recipients = recpients;
                mailboxConfig.RecipientsCc = ccEmailsWithoutExclusions;
                await s.EnqueueEmail(mailboxConfig);
            }
            else
            {
                foreach (var recipient in recpients)
                {
                    mailboxConfig.Recipients = [recipient];
                    mailboxConfig.RecipientsCc = ccEmailsWithoutExclusions;
                    await s.EnqueueEmail(mailboxConfig);
                }
            }
        }
    }

    /// <summary>
    /// Single-issue send. It resolves placeholders for issueId and picks attachments by
    /// IncludeAttachments. It adds inline images and sets up threading through the issue's stored
    /// message id, then enqueues one set of mails per recipient language.
    /// </summary>
    public async Task SendEmail(NotificationQueueService s)
    {
        // Replaces the instance parameters, so everything below, including the null check on To,
        // sees resolved values.
        _params = await ReplacePlaceholderFields(_params, new FieldsWithPlaceholdersOptions(issueId));

        List<Guid>? issueWorkflowAttachments = null;
        List<Guid>? issueAttachments = null;

        // The returned value may be null; then no mailbox id is known, so the fallback mailbox is
        // used, and no IssueId header is added.
        var data = await context.IssueRepository.GetSendEmailsData(issueId);

        string? messageId = null;

        Guid? mailboxId = data?.mailboxId;

        if (data.HasValue)
        {
            messageId = data?.messageId;
        }

        if (_params.IncludeAttachments == IssueAttachmentType.LastCommentAttachments)
        {
            // For the last comment, non-content attachments become regular attachments and content
            // attachments are sent inline.
            var issueCommentId = (await context.IssueCommentRepository.GetLastForIssueAsync(issueId, new Pelbefen.Utilities.DataQueries.DataQuery().AddWith(nameof(Domain.Entities.HelpDdesk.IssueComment.Attachments)))).Data?.FirstOrDefault();
            if (issueCommentId?.Attachments?.Any() ?? false)
            {
                issueWorkflowAttachments = issueCommentId.Attachments.Where(x => !x.ContentAttachment).Select(x => x.FileResourceId).ToList();
                issueAttachments = issueCommentId.Attachments.Where(x => x.ContentAttachment).Select(x => x.FileResourceId).ToList();
            }
        }

        if (_params.IncludeAttachments == IssueAttachmentType.IssueAttachments)
        {
            // Files in the ContentAttachment relation context are sent inline; the files found
            // without a context become regular attachments.
            var issueRelationContext = (await context.IssueRelationContextRepository.GetBySystemCodeAsync(IssueAttachmentRelationContextCode.ContentAttachment)).Data.FirstOrDefault();
            var issueWorkflowAttachment = context.FileResourceRepository.GetAllAssociatedWithIssue(issueId).Data;
            var issueAttachment = context.FileResourceRepository.GetAllAssociatedWithIssue(issueId, issueRelationContext.Id).Data;
            if (issueWorkflowAttachment != null && issueWorkflowAttachment.Any())
            {
                issueWorkflowAttachments = [.. issueWorkflowAttachment.Select(x => x.Id)];
            }

            if (issueAttachment != null && issueAttachment.Any())
            {
                issueAttachments = [.. issueAttachment.Select(x => x.Id)];
            }
        }

        if (_params.IncludeAttachments == IssueAttachmentType.IssueAttachmentsWithFileNameMask)
        {
            // Same split as the previous mode, with both lists first filtered by
            // AttachmentsFileNameMask.
            var issueRelationContextId = (await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(IssueAttachmentRelationContextCode.ContentAttachment));
            var issueWorkflowAttachments2 = context.FileResourceRepository.GetAllAssociatedWithIssue(issueId).Data;
            var issueAttachments2 = context.FileResourceRepository.GetAllAssociatedWithIssue(issueId, issueRelationContextId).Data;
            var attachmentsFileNameMask = _params.AttachmentsFileNameMask;
            issueWorkflowAttachments2 = this.FilterAttachmentsByFileMask(issueWorkflowAttachments2, attachmentsFileNameMask);
            issueAttachments2 = this.FilterAttachmentsByFileMask(issueAttachments2, attachmentsFileNameMask);

            if (issueWorkflowAttachments2 != null && issueWorkflowAttachments2.Any())
            {
                issueWorkflowAttachments = [.. issueWorkflowAttachments2.Select(x => x.Id)];
            }

            if (issueAttachments2 != null && issueAttachments2.Any())
            {
                issueAttachments = [.. issueAttachments2.Select(x => x.Id)];
            }
        }

        // Automatically attach Excel report if ReportDefinitionId is specified with IncludeAttachments = 4 (Excel Report)
        if (_params.IncludeAttachments == IssueAttachmentType.ReportDefinition && _params.ReportDefinitionId.HasValue)
        {
            // The generated report file is added to issueAttachments, which are passed on as
            // inline file ids below.
            var reportService = new ReportDefinitionService(context, callingUserService, localizer, service, mapper, logger);
            var excelFile = await reportService.GenerateExcelReport(_params.ReportDefinitionId.Value);
            if (excelFile != null)
            {
                logger.LogDebug("Added excel report to attachments");

                issueAttachments ??= [];
                issueAttachments.Add(excelFile.Id);
            }
        }
        // Inline images are collected as in the grouped path, but from the already resolved
        // _params.
        var messageFiles = (_params.ContentsTranslationsDecoded?.Entries is { } tE && tE.Any() ? tE.SelectMany(entry => entry.Text?.GetInlineImageHtmlNodes()?.ConvertAll(x => (entry.LanguageCode, x)) ?? []): []).ToList();
        List<(LanguageCode? language, Guid attachmentId)> inlineImages = [];
        if (messageFiles?.Any() ?? false)
        {
            foreach (var (language, hmtlNode) in messageFiles)
            {
                string? src = hmtlNode?.GetAttributeValue("src", null);
                if (src != null && src.Contains("cid:"))
                {
                    src = src.Replace("cid:", "");

                    // The cid: prefix has been removed, so the rest of the src is used as the file
                    // resource key.
                    var fileResource = context.FileResourceRepository.Get(src);
                    if (fileResource == null)
                    {
                        logger.LogError($"SendEmailAction - SendEmail - {this._params.Subject} ({this._params.To}), file not avalaible for inline attachment: {src}");
                        continue;
                    }

                    if (fileResource.FileRepositoryId != null)
                    {
                        fileResource = await new FileResourceService(context).GetFileResource(fileResource);
                    }


                    inlineImages.Add((language, fileResource.Id));
                }
            }
        }
        // Same mailbox fallback as the grouped path, but here having no mailbox at all stops the
        // send with an exception.
        var maibox = (await context.MailboxConfiguration.GetAllAsync()).Data.FirstOrDefault(item => item.Id == mailboxId && item.IsOutgoingMailServerEnabled);
        if (maibox == null)
        {
            maibox = (await context.MailboxConfiguration.GetAllAsync()).Data.FirstOrDefault(item => item.IsDefault == true);
            
        }

        if (maibox == null)
        {
            maibox = (await context.MailboxConfiguration.GetAllAsync()).Data.FirstOrDefault();
        }

        if (maibox == null)
        {
            throw new Exception("No mailbox defined");
        }

        // Checked after placeholder replacement, so a To that resolves to null stops the send
        // before anything is enqueued.
        if (_params.To == null)
        {
            throw new Exception("Recipients are not defined");
        }



        var generatedEmailId = $"{Guid.NewGuid()}@mailer.example";
        var domain = maibox.SenderEmail?.Split('@').LastOrDefault();
        if (!string.IsNullOrWhiteSpace(domain))
        {
            generatedEmailId = $"{Guid.NewGuid()}@{domain}";
        }

        // Threading: if the issue has no stored message id, the generated id is saved on the
        // issue; otherwise mails reply to the stored id.
        string? replyToEmailId = null;
        if (messageId.IsNullOrEmpty())
        {

            await context.IssueRepository.EditEmailId(issueId, generatedEmailId);

        }
        else
        {
            replyToEmailId = messageId;
        }

        // Recipients, CC and exclusions are split, deduplicated and filtered the same way as in
        // the grouped path, but CC here comes from the parameters.
        var toEmails = _params.To.Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Distinct().ToList();
        var ccString = _params.CC;
        var ccEmails = ccString?.Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Distinct().ToList();
        var excludedEmails = (_params.ExcludedEmailAdressess ?? "").Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Distinct().ToList();
        List<string> toEmailsWithoutExclusions = [.. toEmails.Except(excludedEmails)];
        List<string>? ccEmailsWithoutExclusions = ccEmails is not null ? [.. ccEmails.Except(excludedEmails)] : null;

        var defaultLanguage = await context.Configuration.GetApplicationDefaultLanguageAsync();
        var missing = context.PersonDAORepository.GetLanguageForMails(toEmailsWithoutExclusions, defaultLanguage);
        foreach ((LanguageCode preferedLanguage, List<string>? recpients) in missing)
        {
            // A fresh MailParameters object is created for each language group.
            var mailboxConfig = new MailParameters();

            if (_params.AutoSubmitted)
            {
                mailboxConfig.MarkAutoSubmitted();
            }


            // The header is set only when send data was found for the issue.
            if (data.HasValue)
            {
                // Adding issueId to mail headers, in order to create a link between mailbox and issue (it happens only when from issue a mail is sent)                                
                mailboxConfig.Headers["IssueId"] = issueId.ToString();
            }

            // Language filtering of inline images works as in the grouped path; attachments of the
            // issue and inline images end up in one inline list.
            var fileResourceIds = inlineImages.Where(x => x.language.HasValue ? x.language == preferedLanguage : true).Select(x => x.attachmentId).ToList();
            List<Guid>? inlineFileIds = null;
            if (issueAttachments?.Any() ?? false)
            {
                inlineFileIds ??= [];
                inlineFileIds.AddRange(issueAttachments);
            }
            if (fileResourceIds.Any())
            {
                inlineFileIds ??= [];
                inlineFileIds.AddRange(fileResourceIds);
            }


            // Adding emailId to mail headers, in order to not create 2 id's for issue
            mailboxConfig.EmailId = generatedEmailId;
            // Mails for every language carry the same generated id, and the same reply target when
            // the issue already has a thread.
            mailboxConfig.ReplyToEmailId = replyToEmailId;
            mailboxConfig.MailboxConfigurationId = maibox.Id;
            mailboxConfig.Title = _params.SubjectTranslationsDecoded.GetText(preferedLanguage);
            mailboxConfig.Message = _params.ContentsTranslationsDecoded.GetText(preferedLanguage);
            mailboxConfig.FileResourceIds = issueWorkflowAttachments;
            mailboxConfig.InlineFileResourceIds = inlineFileIds;

            // One mail per language group, or one per recipient, with the same CC list on each.
            if (_params.PreferSingleMailWithMultipleRecipients)
            {
                mailboxConfig.Recipients = recpients;
                mailboxConfig.RecipientsCc =ccEmailsWithoutExclusions;
                await s.EnqueueEmail(mailboxConfig);
            }
            else
            {
                foreach (var recipient in recpients)
                {
                    mailboxConfig.Recipients = [recipient];
                    mailboxConfig.RecipientsCc = ccEmailsWithoutExclusions;
                    await s.EnqueueEmail(mailboxConfig);
                }
            }
        }
    }


    /// <summary>
    /// Sends a comment as a subthread mail. Placeholders are resolved for the comment's issue in
    /// the user's language, with the author as To. Recipients come from the given strings, and the
    /// mail replies into the issue's email thread.
    /// </summary>
    public static async Task SendEmail(DAOContext context, NotificationQueueService s, Domain.Entities.HelpDdesk.IssueComment comment, string emailTo, string emailToCc, string emailToBcc, AddCommentToIssueActionParams _params, string subject, List<Guid> attachmentIds)
    {
        var mailboxConfig = new MailParameters();
        var issueAction = new Common.IssueAction(comment.IssueId, context);
        var replacedPlaceholderFields = await issueAction.ReplacePlaceholderFields(new FieldsWithPlaceholders()
        {
            To = _params.Author ?? "",
            Subject = subject,
            Contents = _params.Contents
        }, context.UserLanguage, null);
        // Inline images are collected as in the other paths, but missing files are skipped without
        // logging and no language is tracked.
        List<Guid> inlineAttachments = [];
        var messageFiles = replacedPlaceholderFields.Contents?.GetInlineImageHtmlNodes();
        if (messageFiles?.Any() ?? false)
        {
            foreach (var hmtlNode in messageFiles)
            {
                string? src = hmtlNode?.GetAttributeValue("src", null);
                if (src != null && src.Contains("cid:"))
                {
                    src = src.Replace("cid:", "");

                    var fileResource = context.FileResourceRepository.Get(src);
                    if (fileResource == null)
                    {
                        continue;
                    }

                    if (fileResource.FileRepositoryId != null)
                    {
                        fileResource = await new FileResourceService(context).GetFileResource(fileResource);
                    }

                    inlineAttachments.Add(fileResource.Id);
                }
            }
        }

        var issue = (await context.IssueRepository.GetAsync(comment.IssueId, new Pelbefen.Utilities.DataQueries.DataQuery())).Data.FirstOrDefault();
        var mailboxId = issue.MailBoxConfigurationId;
        // Same mailbox fallback: the issue's enabled mailbox, then the default, then any.
        MailboxConfiguration? mail = (await context.MailboxConfiguration.GetAllAsync()).Data.FirstOrDefault(item => item.Id == mailboxId && item.IsOutgoingMailServerEnabled);
        if (mail == null)
        {
            mail = (await context.MailboxConfiguration.GetAllAsync()).Data.FirstOrDefault(item => item.IsDefault == true);
        }

        if (mail == null)
        {
            mail = (await context.MailboxConfiguration.GetAllAsync()).Data.FirstOrDefault();
        }

        // Unlike the rule paths, these addresses are trimmed: " a@x ; b@x,a@x" gives
        // ["a@x","b@x"].
        var emailTos = emailTo.Trim().Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()).Distinct();
        var emailToCcs = emailToCc.Trim().Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()).Distinct();
        var emailToBccs = emailToBcc.Trim().Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()).Distinct();

        mailboxConfig.MailboxConfigurationId = mail.Id;
        mailboxConfig.Recipients = [.. emailTos];
        mailboxConfig.RecipientsCc = [.. emailToCcs];
        mailboxConfig.RecipientsBcc = [.. emailToBccs];
        var number = await context.IssueRepository.GetIssueNumber(comment.IssueId, context.UserLanguage);
        // The title tags the issue number: with number 42, a null subject gives "##42##
        // [SUBTHREAD]" and "Update" gives "Update ##42## [SUBTHREAD]"; the null test reads the raw
        // subject, and the text comes from the resolved one.
        mailboxConfig.Title = subject == null ? "##" + number + "## [SUBTHREAD]" : replacedPlaceholderFields.Subject + " ##" + number + "## [SUBTHREAD]";
        mailboxConfig.Message = replacedPlaceholderFields.Contents;
        mailboxConfig.FileResourceIds = attachmentIds;
        mailboxConfig.InlineFileResourceIds = inlineAttachments;
        // Replies into the issue's thread id when present, otherwise into its email id.
        mailboxConfig.ReplyToEmailId = issue.EmailThreadId ?? issue.EmailId;



        await s.EnqueueEmail(mailboxConfig);
    }

    /// <summary>
    /// Filters attachments by a case-insensitive name mask that uses % as a wildcard at either end;
    /// a null or empty mask returns the input list as is.
    /// </summary>
    private List<FileResource> FilterAttachmentsByFileMask(List<FileResource> attachments, string? mask)
    {
        if (string.IsNullOrEmpty(mask))
        {
            return attachments;
        }

        var filteredAttachments = new List<FileResource>();
        string upperMask = mask.ToUpper();
        // Trim removes every leading and trailing %, so "%%.pdf" gives the pattern ".PDF" and is
        // then handled as an ends-with mask.
        string pattern = upperMask.Trim('%');

        foreach (var attachment in attachments)
        {
            // Attachments without a name never match a non-empty mask.
            if (string.IsNullOrEmpty(attachment.Name))
            {
                continue;
            }

            string upperFileName = attachment.Name.ToUpper();

            // Handle different wildcard patterns
            bool matches = false;

            // Example: the mask "%.pdf" keeps "Report.PDF" and drops "pdf-notes.txt", and "inv%"
            // keeps "Invoice1.xlsx".
            if (upperMask.StartsWith('%') && upperMask.EndsWith('%'))
            {
                // Contains pattern: %text%
                matches = upperFileName.Contains(pattern);
            }
            else if (upperMask.StartsWith('%'))
            {
                // Ends with pattern: %text
                matches = upperFileName.EndsWith(pattern);
            }
            else if (upperMask.EndsWith('%'))
            {
                // Starts with pattern: text%
                matches = upperFileName.StartsWith(pattern);
            }
            else
            {
                // Fallback: contains
                matches = upperFileName.Contains(pattern);
            }

            if (matches)
            {
                filteredAttachments.Add(attachment);
            }
        }

        return filteredAttachments;
    }
}
