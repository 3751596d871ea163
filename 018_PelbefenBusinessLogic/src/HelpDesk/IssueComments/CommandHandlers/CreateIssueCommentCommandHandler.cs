/*
 * Adds a comment to a help-desk issue and can change the issue's status at the same time. Handle
 * checks data permission and the rules for closed and confirmed issues, runs closing validation
 * when a closing status is requested, and sanitizes the HTML content. It then builds
 * AddCommentToIssueActionParams and passes them to IssueCommentService, using the status-setting
 * call only when the final status differs from the stored one. After that,
 * CreateCommentForRecipients records mentions parsed from the comment HTML and sends the e-mail,
 * and the item change hub is notified last. All reads and writes go through the DAOContext held by
 * the base handler.
 */
using AutoMapper;
using HtmlAgilityPack;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueComments.CommandHandlers
{

    /// <summary>
    /// The base handler is typed by the command and the IssueComment entity, and it gets its
    /// repository from GetCRUDDAORepository.
    /// </summary>
    public class CreateIssueCommentCommandHandler : CreateCommandHandler<CreateIssueCommentCommand, Domain.Entities.HelpDdesk.IssueComment>
    {
        private readonly IItemChangeHubService itemChangeHub;
        private readonly ICallingUserService callingUserService;
        private readonly IStringLocalizer<Common.SharedResource> localizer;
        private readonly IServiceProvider serviceProvider;
        private readonly NotificationQueueService notificationQueue;
        private readonly ILogger<CreateIssueCommentCommandHandler> logger;
        private readonly DataPermissionService dataPermissionService;

        /// <summary>
        /// Three services are resolved from the provider instead of being injected. GetService
        /// returns null for an unregistered service, so a missing registration only shows up later
        /// as a NullReferenceException inside Handle.
        /// </summary>
        public CreateIssueCommentCommandHandler(
          DAOContext context,
          IMapper mapper,
          IServiceProvider serviceProvider,
          NotificationQueueService notificationQueue,
          ILogger<CreateIssueCommentCommandHandler> logger,
          DataPermissionService dataPermissionService)
            : base(context, mapper)
        {
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.itemChangeHub = (IItemChangeHubService)serviceProvider.GetService(typeof(IItemChangeHubService));
            this.localizer = serviceProvider.GetService<IStringLocalizer<Common.SharedResource>>();
            // The provider is kept because IssueClosingService, IssueCommentService and
            // RulesInvoker are created per call and each one needs it.
            this.serviceProvider = serviceProvider;
            this.notificationQueue = notificationQueue;
            this.logger = logger;
            this.dataPermissionService = dataPermissionService;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueComment> GetCRUDDAORepository()
        {
            return _context.IssueCommentRepository;
        }


        public override async Task<ICommandResult> Handle(CreateIssueCommentCommand request, CancellationToken cancellationToken)
        {
            // Data permission check
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId))
                return new CommandResult(ResultStatus.Forbidden);

            // This is true only when a status was requested and it differs from the stored one.
            // For example, requested A with stored B gives true, and requested A with stored A
            // gives false.
            var isStatusChanging = request.IssueStatusId.HasValue && request.IssueStatusId.Value != await _context.IssueRepository.GetIssueStatusId(request.IssueId);
            // When the issue is already closed, the requested status is dropped, so a comment on a
            // closed issue can't change its status. The comment still goes through the
            // closed-issue rules below.
            var isClosed = isStatusChanging && await _context.IssueRepository.IsIssueClosed(request.IssueId);
            if (isClosed) request.IssueStatusId = null;

            // Sanitize comment html
            try { request.Content = HtmlSanitizer.SanitizeHtmlMail(request.Content); } catch (Exception) { request.Content = WebUtility.HtmlEncode(request.Content); }

            //validate issue closing
            if (request.IssueStatusId.HasValue && await _context.IssueStatusRepository.IsClosingStatus(request.IssueStatusId.Value))
            {
                // This runs only when the requested status is a closing status. A refusal returns
                // UnprocessableEntity with the service's message, before anything is written.
                CanCloseIssueResult canCloseIssueResult = await new IssueClosingService(request.IssueId, _context, this.serviceProvider).CanClose();
                if (!canCloseIssueResult.CanClose)
                {
                    return new CommandResult(ResultStatus.UnprocessableEntity, canCloseIssueResult.CannotCloseMessage);
                }
            }

            // A confirmed issue rejects every comment, internal entries included, whatever the
            // configuration says.
            if (await _context.IssueRepository.IsIssueConfirmed(request.IssueId))
            {
                return new CommandResult(ResultStatus.Forbidden, localizer["It is not possible to add comment to confirmed issue!"].Value);
            }

            // The closed state is read again here, because the earlier isClosed was only evaluated
            // when the status was changing.
            bool isIssueClosed = await _context.IssueRepository.IsIssueClosed(request.IssueId);

            // The flag counts as on only when the stored value equals true.ToString(), which is
            // "True".
            bool possibilityToAddCommentToCloseIssue = await _context.Configuration
              .ExistsByKeyValue(ConfigurationKey.PossibilityToAddCommentToCloseIssue, true.ToString());

            bool possibilityToAddCommentToCloseIssueAsInternalEntry = await _context.Configuration
              .ExistsByKeyValue(ConfigurationKey.PossibilityToAddCommentToCloseIssueAsInternalEntry, true.ToString());

            // A closed issue accepts the comment when the general flag is on, or when the entry is
            // internal and the internal flag is on. For example, closed with the general flag off,
            // the internal flag on and IsInternalEntry false gives Forbidden.
            if (isIssueClosed && !possibilityToAddCommentToCloseIssue && !(request.IsInternalEntry && possibilityToAddCommentToCloseIssueAsInternalEntry))
            {
                return new CommandResult(ResultStatus.Forbidden, localizer["It is not possible to add comment to closed issue!"].Value);
            }

            Guid? issueTypeId = await _context.IssueRepository.GetIssueTypeId(request.IssueId);
            // A missing status is filled with the current one, so a comment without a status
            // request always takes the plain AddComment path.
            System.Guid? oldIssueStatusId = await _context.IssueRepository.GetIssueStatusId(request.IssueId);
            if (!request.IssueStatusId.HasValue)
            {
                request.IssueStatusId = oldIssueStatusId;
            }

            // This compares nullable values, so two nulls count as equal and no status change
            // occurs.
            var isStatusChanged = request.IssueStatusId != oldIssueStatusId;

            // The recipient lists are joined with ';', and a null list stays null. Each attachment
            // gets a fresh Id and the context's DralaDexId, and a null Attachments list leaves
            // Attachments null.
            var _params = new AddCommentToIssueActionParams()
            {
                Contents = request.Content,
                PersonId = callingUserService.UserId,
                KnowledgeBasePostId = request.KnowledgeBasePostId,
                IsInternalEntry = request.IsInternalEntry,
                IssueCommentTypeId = request.IssueCommentTypeId,
                IssueStatusId = request.IssueStatusId,
                RecipientMails = request.RecipientMails != null ? string.Join(';', request.RecipientMails) : null,
                RecipientMailsCc = request.RecipientMailsCc != null ? string.Join(';', request.RecipientMailsCc) : null,
                RecipientMailsBcc = request.RecipientMailsBcc != null ? string.Join(';', request.RecipientMailsBcc) : null,
                RecipientMailSubject = request.RecipientMailSubject,
                Attachments = request.Attachments?.ConvertAll(c => new IssueCommentAttachment()
                {
                    FileResourceId = c.FileResourceId,
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    ContentAttachment = c.ContentAttachment,
                })
            };



            // The service is bound to this issue, the current context and the calling user.
            var issueCommentService = new IssueCommentService(request.IssueId, _context, callingUserService, serviceProvider);


            Guid addedCommentId;
            // The two branches differ only in which service call adds the comment.
            // AddCommentWithSetStatus also receives the previous status and the issue type.
            if (isStatusChanged)
            {
                var addedComment = await issueCommentService.AddCommentWithSetStatus(_params, oldIssueStatusId, issueTypeId);
                addedCommentId = addedComment.Id;

                // This lightweight entity carries only the new Id, the sanitized content and the
                // IssueId, which are all that mention parsing and the e-mail need.
                var actualComment = new Domain.Entities.HelpDdesk.IssueComment() { Id = addedComment.Id, Content = _params.Contents, IssueId = request.IssueId };

                // Only attachments not flagged as ContentAttachment are included, plus any
                // forwarded issue attachment ids. With neither present, the list is empty rather
                // than null.
                var attachmentIds = request.Attachments?.Where(x => !x.ContentAttachment)?.Select(x => x.FileResourceId)?.ToList() ?? [];
                if (request.IssueAttachmentOnForward != null)
                {
                    attachmentIds.AddRange(request.IssueAttachmentOnForward);
                }

                await CreateCommentForRecipients(actualComment,
                  request.RecipientMailSubject,
                  request.RecipientMails,
                  request.RecipientMailsCc,
                  request.RecipientMailsBcc,
                  _params,
                  attachmentIds
                  );
            }
            else
            {
                var addedComment = await issueCommentService.AddComment(_params, issueTypeId);
                addedCommentId = addedComment.Id;

                var actualComment = new Domain.Entities.HelpDdesk.IssueComment() { Id = addedComment.Id, Content = _params.Contents, IssueId = request.IssueId };

                var attachmentIds = request.Attachments?.Where(x => !x.ContentAttachment)?.Select(x => x.FileResourceId)?.ToList() ?? [];
                if (request.IssueAttachmentOnForward != null)
                {
                    attachmentIds.AddRange(request.IssueAttachmentOnForward);
                }

                await CreateCommentForRecipients(actualComment,
                  request.RecipientMailSubject,
                  request.RecipientMails,
                  request.RecipientMailsCc,
                  request.RecipientMailsBcc,
                  _params,
                  attachmentIds
                  );
            }

            Guid? newIssueStatusId = await _context.IssueRepository.GetIssueStatusId(request.IssueId);

            // The change notification is sent only after every write above has finished, and it
            // marks the issue as updated.
            await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, request.IssueId, ItemChangeType.Update);

            // The result carries the new comment's Id.
            return new CommandResult(addedCommentId);
        }

        /// <summary>
        /// Mention handling is wrapped in a try, so a failure there is only logged and the e-mail
        /// step below still runs.
        /// </summary>
        public async Task CreateCommentForRecipients(Domain.Entities.HelpDdesk.IssueComment comment, string subject, List<string> recipientMails, List<string> recipientMailsCc, List<string> recipientMailsBcc, AddCommentToIssueActionParams _params, List<Guid> attachmentIds)
        {
            try
            {
                //issues access with mentions
                {
                    HtmlDocument htmlDocument = new HtmlDocument();
                    htmlDocument.LoadHtml(comment.Content);
                    // The XPath picks anchors that have a contact-id attribute. HtmlAgilityPack
                    // returns null from SelectNodes when nothing matches, which is why every step
                    // is null-conditional.
                    var mentions = htmlDocument.DocumentNode?.SelectNodes("//a[@contact-id]")
                        ?.Select(x => x.GetAttributeValue("contact-id", null))
                        ?.Where(x => x != null)
                        ?.ToList();

                    var personsToAdd = new List<Guid>();

                    if (mentions != null)
                    {
                        foreach (var contactId in mentions)
                        {
                            // Ids that are not GUIDs are skipped silently.
                            if (!Guid.TryParse(contactId, out var parsedContactId)) continue;

                            //filter user with emails
                            var contact = (await _context.ContactRepository.GetAsync(parsedContactId, new DataQuery())).Data?.FirstOrDefault();
                            // Contacts that can't be found, or that have no e-mail address, are
                            // never mentioned.
                            if (contact is null || string.IsNullOrWhiteSpace(contact.EmailAddress)) continue;

                            //get person ids with contact
                            List<Guid> allPersonIdsByContact = await _context.PersonDAORepository.GetAllPersonIdsByContact(parsedContactId);
                            //add person id to issue with set permission
                            personsToAdd.AddRange(allPersonIdsByContact);
                        }
                    }


                    if (personsToAdd.Any())
                    {
                        // ToHashSet removes duplicate person ids. For example, the same contact
                        // mentioned twice, or two contacts sharing a person, produce one mention
                        // row per person.
                        foreach (var personId in personsToAdd.ToHashSet())
                        {
                            var newUserIssue = new IssueCommentMention()
                            {
                                Id = Guid.NewGuid(),
                                DralaDexId = _context.DralaDexId,
                                IssueCommentId = comment.Id,
                                PersonId = personId,
                                CreatedDate = DateTime.UtcNow
                            };
                            // Each mention is committed on its own. The mention rules run only
                            // when that commit saved something, once per person, against an Issue
                            // that carries just its Id.
                            await _context.IssueCommentMentions.AddAsync(newUserIssue);
                            var savedCount = await _context.CommitAsync();

                            if (savedCount > 0)
                            {
                                var rulesInvoker = new RulesInvoker(EventType.MentioningPersonInIssueComment, new Issue() { Id = comment.IssueId }, _context, serviceProvider);
                                await rulesInvoker.Invoke();
                            }
                        }

                        // The issue is queued for the user-access service once, after the loop,
                        // and only when at least one person was found.
                        await new IssueUserAccessService(_context).AddIssueToQueue(comment.IssueId);
                    }
                }
            }
            catch (Exception ex)
            {
                // Mentions committed before the exception stay saved, and the exception is not
                // rethrown.
                logger.LogError(ex, $"Cannot add recipinents from mentions, issue: {comment.IssueId}, comment subject: {subject ?? "-"}");
            }

            // E-mail is sent only when the To list has entries. Cc or Bcc on their own send
            // nothing, and a null Cc or Bcc becomes an empty string.
            if ((recipientMails?.Any() ?? false))
            {
                var recipientMailsString = string.Join(";", recipientMails);
                var recipientMailsCcString = string.Join(";", recipientMailsCc ?? []);
                var recipientMailsBccString = string.Join(";", recipientMailsBcc ?? []);

                // The joined strings, subject and collected attachment ids are passed to
                // SendEmailAction together with the notification queue.
                await SendEmailAction.SendEmail(_context, notificationQueue, comment, recipientMailsString, recipientMailsCcString, recipientMailsBccString, _params, subject, attachmentIds);
            }

        }


    }
}
