/*
 * Polls mail servers in an endless loop and turns new mail into help-desk issues or into comments
 * on existing issues. HandleMailboxes walks every DralaDex record. For each one it loads the
 * mailbox configurations, mail filters, incident type and organization mail masks, then calls
 * HandleMailbox for each enabled mailbox whose sync interval has passed. HandleMailbox reads
 * recent messages and drops blocked senders. FindIssueForMailAsync then decides between
 * HandleMessageAsComment and HandleMessageAsIssue, and failures go to HandleFailedMessage. The
 * mailMask field is shared state: it is set per DralaDex before that DralaDex's mailboxes are
 * handled, and ConvertMailToIssue reads it.
 */
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using Mail.Protocol.Log;
using MailKit.Net.Proxy;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MimeKit;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Helpers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Microsoft.ApplicationInsights;
using Microsoft.Extensions.Configuration;
using Pelbefen.Utilities.Extensions;
using MailFilter = Pelbefen.Domain.Entities.Mailboxes.MailFilter;
using MailIssueFilterType = Pelbefen.Shared.MailFilterType;
using Microsoft.AspNetCore.Http;

namespace Pelbefen.BusinessLogic.Core.Services
{
    using Pelbefen.Domain.Entities;
    using Pelbefen.Domain.Entities.Core;
    public partial class IssueFromMailboxCreatorService
    {
        private const int IntervalMinutes = 1;

        private readonly TimeSpan messageHandleRetryDelay = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Creates data contexts: a system context for listing DralaDex records, and one context
        /// per DralaDex for its mailbox data. Each context is disposed at the end of the block or
        /// method that opened it.
        /// </summary>
        private readonly DAOContextFactory contextFactory;
        private readonly ILogger<IssueFromMailboxCreatorService> logger;
        private readonly ILogger<MailProtocolLog> mailProtocolLogger;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Maps organization id to that organization's mail mask, for the DralaDex currently being
        /// processed. HandleMailboxes overwrites it before handling that DralaDex's mailboxes, and
        /// ConvertMailToIssue reads it when the builder assigned no organization. Because it is an
        /// instance field and not a parameter, it always holds the masks of the DralaDex loaded
        /// last.
        /// </summary>
        private Dictionary<Guid, string> mailMask;

        public IssueFromMailboxCreatorService(
            DAOContextFactory contextFactory,
            ILogger<IssueFromMailboxCreatorService> logger,
            ILogger<MailProtocolLog> mailProtocolLogger,
            IServiceProvider serviceProvider)
        {
            this.mailProtocolLogger = mailProtocolLogger;
            this.contextFactory = contextFactory;
            this.logger = logger;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Runs until cancellation, one pass per host.WaitForWork signal, and reports Success,
        /// Cancelled or Failed to the host after each pass. The per-mailbox check times live only
        /// in a local dictionary, so they start empty whenever this method starts. A failing
        /// mailbox records its error in host.LastError but neither stops the other mailboxes nor
        /// changes the reported status.
        /// </summary>
        public async Task HandleMailboxes(CancellationToken cancellationToken, IHorizonHostedService host)
        {
            // Maps mailbox id to the local time of its last successful handling. A mailbox that
            // has never succeeded gets DateTime.MinValue from GetValueOrDefault below, so it is
            // due on the first pass.
            var mailboxCheckTime = new Dictionary<Guid, DateTime>();

            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // Waits until the host signals that a run should start, so each loop iteration
                    // is one scheduled run.
                    await host.WaitForWork();

                    var dralaDexs = new List<DralaDex>();
                    // The DralaDex list comes from the system context, which is separate from the
                    // per-DralaDex contexts opened below and is disposed before any mailbox work
                    // starts.
                    using (var systemContext = contextFactory.CreateContextForSystem())
                    {
                        var dralaDexsResult = await systemContext.DralaDexRepository.GetAllAsync();
                        dralaDexs = dralaDexsResult.Data;
                    }

                    foreach (var dralaDex in dralaDexs)
                    {
                        // Checked between DralaDex records, so cancellation ends the method here
                        // without reporting any status to the host.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }

                        List<MailboxConfiguration> configurations;
                        List<MailFilter> filters;
                        Guid incidentTypeId;
                        // Configurations, filters, the incident type and the masks are read in a
                        // short-lived context. HandleMailbox later opens its own context per
                        // mailbox, so nothing tracked here is shared with the message handling.
                        using (var context = contextFactory.CreateContextForHorizon(dralaDex.Id))
                        {
                            var configurationsResult = await context.MailboxConfiguration.GetAllAsync();
                            configurations = configurationsResult.Data;

                            var filtersResult = await context.MailFilter.GetAllAsync();
                            filters = filtersResult.Data;


                            var issueTypes = await context.IssueTypeRepository.GetBySystemTypeCode(IssueTypeCode.Incident);
                            // When no issue type has the Incident system code, FirstOrDefault
                            // returns null and reading Id throws. The outer catch then reports the
                            // whole run as Failed, and the remaining DralaDex records are not
                            // processed in this pass.
                            incidentTypeId = issueTypes.Data.FirstOrDefault().Id;

                            // Replaces the masks of the previous DralaDex before any of this
                            // DralaDex's mailboxes are handled.
                            mailMask = await context.OrganizationsRepository.GetOrganizationIdMailsMaskDictionary();
                        }

                        // Only mailboxes with incoming mail enabled are polled, and only when at
                        // least one of the two creation options, new issues or comments, is
                        // switched on.
                        foreach (var configuration in configurations
                                     .Where(x => x.IsIncomingMailServerEnabled)
                                     .Where(x => x.CreateIssuesForIncomingMails ||
                                                 x.CreateIssueCommentsForIncomingMails))
                        {
                            var lastCheckTime = mailboxCheckTime.GetValueOrDefault(configuration.Id, DateTime.MinValue);
                            
                            // Example: with IncomingMailSyncInterval 5 and a last success at
                            // 10:00, the mailbox is skipped until DateTime.Now passes 10:05. An
                            // interval of 0 makes the mailbox due on every pass once any time has
                            // elapsed.
                            if (DateTime.Now <= lastCheckTime.AddMinutes(configuration.IncomingMailSyncInterval))
                                continue;
                            
                            try
                            {
                                logger.LogInformation($"[{configuration.Name}] Starting ticket creation for mailbox.");
                                
                                await HandleMailbox(configuration, filters, incidentTypeId);
                                // Recorded only after HandleMailbox returns without throwing. A
                                // failed mailbox keeps its old check time and is tried again on
                                // the very next pass.
                                mailboxCheckTime[configuration.Id] = DateTime.Now;
                                configuration.IssueGenerationTime = DateTime.Now;
                                    
                            }
                            catch (Exception e)
                            {
                                // The error of one mailbox is kept in host.LastError and logged,
                                // and the loop goes on with the next mailbox.
                                host.LastError = e.ToString();
                                logger.LogError(e, $"[{configuration.Name}] Automatic mail creation exception.");
                            }
                        }
                    }

                    // Success is reported even when single mailboxes failed, because their
                    // exceptions were caught inside the loop.
                    await host.ReportWorkStatus(WorkScheduleStatus.Success);
                }
                catch (OperationCanceledException)
                {
                    // An OperationCanceledException thrown from any awaited call ends the loop
                    // after Cancelled is reported.
                    await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                    return;
                }
                catch (Exception e)
                {
                    host.LastError = e.ToString();
                    // TryReportWorkStatus is used, and the while loop is not left, so the service
                    // keeps polling at the next work signal after an unexpected failure.
                    await host.TryReportWorkStatus(WorkScheduleStatus.Failed, e.ToString());
                    logger.LogError(e, "Ticket from mailbox creation - service exception.");
                }
            }
        }

        /// <summary>
        /// Reads the mails received since the last run (or within the read window on the first run),
        /// skips senders blocked by a mail filter, adds each mail as a comment to the issue it refers
        /// to or as a new issue, and redirects a mail that fails. The read position is saved at the end.
        /// </summary>
        private async Task HandleMailbox(MailboxConfiguration configuration, List<MailFilter> filters, Guid issueTypeId)
        {
            // One context serves the whole mailbox. Issues, comments, relations and the
            // configuration edit of every message go through it, and the final commit saves what
            // the handlers did not commit themselves.
            using var context = contextFactory.CreateContextForHorizon(configuration.DralaDexId);
            // Example: with IssueGenerationTime null and IncomingMailReadWindowHours 0, the window
            // starts one hour before UtcNow, because Math.Max forces at least 1. A value of 24
            // reads the last day.
            DateTime dateFrom = configuration.IssueGenerationTime
                ?? DateTime.UtcNow.AddHours(-Math.Max(configuration.IncomingMailReadWindowHours, 1));
            List<MimeMessage> messages = await Mailbox.GetThreads(configuration, dateFrom, context, logger);

            foreach (MimeMessage msg in messages)
            {
                // The sender is the first From address in lowercase. A mail without a From mailbox
                // gives null, is never blocked here, and goes on to the conversion.
                string sender = msg.From.Mailboxes.FirstOrDefault()?.Address?.ToLower();
                bool blocked = sender != null && filters.Any(f => !string.IsNullOrEmpty(f.Entry) &&
                    (f.FilterType == MailFilterType.DomainFilter
                        ? sender.EndsWith(f.Entry.ToLower(), StringComparison.Ordinal)
                        : sender == f.Entry.ToLower()));
                if (blocked)
                {
                    logger.LogInformation($"[{configuration.Name}] Mail from {sender} skipped by a mail filter: {msg.Subject}");
                    continue;
                }

                try
                {
                    // The issue lookup runs only when comments are enabled. With comments switched
                    // off, every unblocked mail is treated as new and becomes an issue if issue
                    // creation is on.
                    Issue existingIssue = configuration.CreateIssueCommentsForIncomingMails
                        ? await FindIssueForMailAsync(msg, configuration, context)
                        : null;
                    // A mail matched to an issue always becomes a comment, even when
                    // CreateIssuesForIncomingMails is also on. An unmatched mail is only logged
                    // when issue creation is off.
                    if (existingIssue != null)
                    {
                        await HandleMessageAsComment(configuration, msg, context, existingIssue);
                    }
                    else if (configuration.CreateIssuesForIncomingMails)
                    {
                        await HandleMessageAsIssue(configuration, issueTypeId, msg, context);
                    }
                }
                catch (Exception e)
                {
                    logger.LogError(e, $"[{configuration.Name}] Cannot handle message: {msg.Subject}");
                    // The redirect template is loaded only when an id is set. A missing record
                    // gives null, and HandleFailedMessage then uses the default subject prefix.
                    NotificationTemplate template = configuration.RedirectDroppedIncomingMailsTemplateId.HasValue
                        ? (await context.NotificationTemplateRepository.GetAsync(configuration.RedirectDroppedIncomingMailsTemplateId.Value)).Data?.FirstOrDefault()
                        : null;
                    // HandleFailedMessage catches its own errors, so one bad mail never stops the
                    // remaining messages of this mailbox.
                    await HandleFailedMessage(msg, template, configuration);
                }
            }

            // Runs only after every message was handled, so the configuration is persisted only
            // when the loop finishes. An exception from the edit or the commit propagates to
            // HandleMailboxes, which then does not update the check time.
            await context.MailboxConfiguration.EditAsync(configuration);
            await context.CommitAsync();
        }

        /// <summary>
        /// Builds the issue from the mail and passes it to AddIssueAsync, which saves it and runs
        /// rules, SLA binding and workflow automation. A null from ConvertMailToIssue, for example
        /// an unknown author with DoNotCreateIssueForForeignMails set, is only logged.
        /// </summary>
        private async Task HandleMessageAsIssue(MailboxConfiguration configuration, Guid issueTypeId, MimeMessage msg,
            DAOContext context)
        {
            var issue = await ConvertMailToIssue(msg, issueTypeId, context, configuration);
            if (issue == null)
            {
                logger.LogInformation($"[{configuration.Name}] Cannot convert mail to ticket: {msg.Subject}");
                return;
            }

            await AddIssueAsync(issue, context);
            logger.LogInformation($"[{configuration.Name}] Ticket {issue.Id} created for message {msg.Subject}");
        }

        /// <summary>
        /// Converts the mail into a comment and sets the issue's last-comment fields. It saves the
        /// attachment files and commits before adding the comment through IssueCommentService, so
        /// the comment attachments point at stored resources by id.
        /// </summary>
        private async Task HandleMessageAsComment(MailboxConfiguration configuration, MimeMessage msg,
            DAOContext context, Issue existingIssue)
        {
            var comment = await ConvertMailToCommentAsync(msg, existingIssue, context, configuration);
            if (comment == null)
            {
                logger.LogInformation($"[{configuration.Name}] Cannot convert mail to comment: {msg.Subject}");
                return;
            }

            // The issue edit is only queued in the context; it is written by the commit below or
            // by the final commit in HandleMailbox.
            existingIssue.LastCommentDate = comment.CreatedDate;
            existingIssue.LastCommentUserIdentityId = comment.UserIdentityId;
            await context.IssueRepository.EditAsync(existingIssue);

            // Entered only when at least one attachment carries a file. Otherwise the comment is
            // added with its attachments as built.
            if (comment.Attachments?.Any(x => x.FileResource != null) == true)
            {
                var fileResourceService = new FileResourceService(context, logger);
                foreach (var resource in comment.Attachments.Select(x => x.FileResource))
                {
                    // Each FileResource is saved and committed before the comment is added, so its
                    // Id is valid for the FileResourceId set below.
                    await fileResourceService.SaveFileResource(resource);
                }

                await context.CommitAsync();
                // After the commit each attachment keeps only FileResourceId. The navigation
                // property is cleared, so when the comment is added the attachment refers to the
                // saved resource by id alone.
                foreach (var attachment in comment.Attachments)
                {
                    attachment.FileResourceId = attachment.FileResource.Id;
                    attachment.FileResource = null;
                }
            }

            // The comment service is bound to the issue id and uses SystemCallingUserService as
            // the calling user.
            var commentService = new IssueCommentService(existingIssue.Id, context,
                new SystemCallingUserService(), serviceProvider);
            await commentService.AddComment(comment);
            logger.LogInformation(
                $"[{configuration.Name}] Comment {comment.Id} created for message {msg.Subject}");
        }

        /// <summary>
        /// When redirection is enabled, forwards a mail that could not be processed to
        /// RedirectDroppedIncomingMailsTo. It rewrites the recipients and the sender and, when
        /// there is a template, the subject and body. The message object is changed in place, and
        /// any error is logged and not rethrown.
        /// </summary>
        private async Task HandleFailedMessage(MimeMessage msg, NotificationTemplate notificationTemplate,
            MailboxConfiguration configuration)
        {
            if (configuration.RedirectDroppedIncomingMails)
            {
                try
                {
                    logger.LogInformation("Handling failed message");
                    // Opens its own context, which is needed for the user language of the template
                    // texts and for loading inline image resources.
                    using var context = contextFactory.CreateContextForHorizon(configuration.DralaDexId);
                    string template = notificationTemplate?.Content.GetText(context.UserLanguage);

                    // The original To, Cc and From are captured as text before the headers are
                    // cleared, because the template placeholders need them afterwards.
                    string originalTo = msg.To?.ToString();
                    string originalCc = msg.Cc?.ToString();
                    string originalFrom = msg.From?.ToString();

                    //Change message recipients
                    msg.To.Clear();
                    // Redirect address from the configuration; an address that
                    // InternetAddress.Parse rejects throws and ends up in the catch below, so
                    // nothing is sent.
                    msg.To.Add(InternetAddress.Parse(configuration.RedirectDroppedIncomingMailsTo));
                    // The original sender moves into Reply-To, so replies to the forwarded mail go
                    // to them, and the mailbox's configured sender becomes From.
                    msg.ReplyTo.AddRange(msg.From);
                    msg.From.Clear();
                    msg.From.Add(new MailboxAddress(configuration.SenderName, configuration.SenderEmail));
                    msg.Cc.Clear();
                    msg.Bcc.Clear();

                    // The HTML body is preferred; the plain text body is used only when the mail
                    // has no HTML part.
                    string content = (msg.HtmlBody ?? msg.TextBody);

                    // Replaces the ForwardedEmail placeholders in a template text, and a null text
                    // stays null. Example: 'Failed: {ForwardedEmail.Subject}' with subject
                    // 'Printer' gives 'Failed: Printer'. A null Cc shows as '-'.
                    string ResolveBodyText(string txt)
                    {
                        return txt?.Replace("{ForwardedEmail.Body}", content)
                            .Replace("{ForwardedEmail.Subject}", msg.Subject)
                            .Replace("{ForwardedEmail.CC}", originalCc ?? "-")
                            .Replace("{ForwardedEmail.Date}", msg.Date.Date.ToShortTimeString())
                            .Replace("{ForwardedEmail.To}", originalTo)
                            .Replace("{ForwardedEmail.From}", originalFrom);
                    }

                    //If we have a template insert stuff:
                    if (template != null)
                    {
                        //Resolve inline images and attach images to this mail
                        List<HtmlNode> elements = template.GetInlineImageHtmlNodes();
                        List<FileResource> inlineResources = new List<FileResource>();
                        foreach (var img in elements)
                        {
                            // Each template image whose src contains 'cid:' is looked up as a
                            // FileResource by the id left after removing that prefix. It is then
                            // attached to the mail as a base64 inline part whose Content-ID is the
                            // resource name.
                            string cid = img?.GetAttributeValue("src", null);
                            if (cid != null && cid.Contains("cid:"))
                            {
                                cid = cid.Replace("cid:", "");
                                FileResource inlineResource = context.FileResourceRepository.Get(cid);
                                // Resources kept in a file repository have their content loaded
                                // through FileResourceService before it is read into the MIME
                                // part.
                                if (inlineResource.FileRepositoryId != null)
                                {
                                    inlineResource = await new FileResourceService(context).GetFileResource(inlineResource);
                                }

                                msg.AddInlineResources(new MimePart(inlineResource.Name, inlineResource.ContentType)
                                {
                                    Content = new MimeContent(new MemoryStream(inlineResource.Content)),
                                    ContentId = inlineResource.Name,
                                    ContentDisposition = new ContentDisposition(ContentDisposition.Inline),
                                    ContentTransferEncoding = ContentEncoding.Base64
                                });
                                inlineResources.Add(inlineResource);
                            }
                        }

                        //Template resolution
                        template = ResolveBodyText(template);

                        // The subject template is resolved with the same placeholders. A blank
                        // subject template falls back to the default prefix.
                        string subjectTemplate = notificationTemplate.Subject.GetText(context.UserLanguage);
                        if (!String.IsNullOrWhiteSpace(subjectTemplate))
                        {
                            msg.Subject = ResolveBodyText(subjectTemplate);
                        }
                        else
                        {
                            msg.Subject = "Pelbefen error when handling message: " + msg.Subject;
                        }

                        msg.Body.ReplaceBodyText(template);
                    }
                    else
                    {
                        // Without a template, the original body is forwarded unchanged and only
                        // the subject gets the prefix.
                        msg.Subject = "Pelbefen error when handling message: " + msg.Subject;
                    }

                    // Sent with this mailbox's configuration. A send failure is caught below and
                    // only logged, and the mail is not sent again.
                    await Mailbox.SendMailAsync(configuration, msg);
                    logger.LogInformation("Sent failed message: " + msg.Subject);
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Cannot handle failed message: " + msg.Subject);
                }
            }
        }

        /// <summary>Converts mail message to rm ticket</summary>
        private async Task<Issue> ConvertMailToIssue(MimeMessage msg, Guid issueTypeId, DAOContext context, MailboxConfiguration configuration)
        {
            // Unlike HandleMailbox, this reads the first From mailbox without a null check, so a
            // mail with no From mailbox throws here and goes to HandleFailedMessage.
            var authorMail = msg.From.Mailboxes.FirstOrDefault().Address?.ToLower();
            // The first Reply-To address becomes ReporterEmail later, while AuthorEmail keeps the
            // From address.
            string replyTo = msg.ReplyTo?.Mailboxes?.FirstOrDefault()?.Address?.ToLower();
            var issueSubject = msg.Subject;
            string mailContent = null;

            //Handle mail sanitization:
            try
            {
                // AllowedHTMLTags is a comma list of extra tags the sanitizer keeps. Empty entries
                // are dropped, so 'mark,,kbd' gives {mark, kbd}, and an empty setting adds no
                // custom tags.
                var htmlSanitizationAllowedTags =
                    await context.Configuration.GetValueByKey(ConfigurationKey.AllowedHTMLTags, "");
                var htmlSanitizerOptions = new Pelbefen.Utilities.Others.HtmlSanitizerOptions();
                htmlSanitizerOptions.AllowedCustomTags = htmlSanitizationAllowedTags.Split(",", StringSplitOptions.RemoveEmptyEntries).ToHashSet();
                // If sanitizing throws, mailContent stays null and the plain text fallback below
                // is used instead.
                mailContent = Pelbefen.Utilities.Others.HtmlSanitizer.SanitizeHtmlMail(msg.HtmlBody, htmlSanitizerOptions);
            }
            catch (Exception e)
            {
                logger.LogError(e, $"[{configuration.Name}] Problem sanitizing mail html body");
            }

            // Used only when there is no sanitized HTML. Line breaks become <br>, with \r\n
            // replaced first so that it yields one tag: 'a\r\nb' turns into 'a<br>b'.
            mailContent ??= msg.TextBody?.Replace("\r\n", "<br>").Replace("\n", "<br>");

            // A person id found by the sender's mail or proxy address, or null for a sender not in
            // the user base.
            var author = await context.PersonDAORepository.GetPersonIdByMailIncludingProxyAddresses(authorMail);
            
            // Unknown senders are rejected only when DoNotCreateIssueForForeignMails is set.
            // Otherwise the issue is built with a null author.
            if (!author.HasValue && configuration.DoNotCreateIssueForForeignMails)
            {
                logger.LogInformation(
                    $"Cannot convert message '{msg.Subject}' to ticket. E-mail author is not present in Pelbefen userbase.");
                return null;
            }

            Guid? authorAgentId = null;
            if (author.HasValue)
            {
                // Looked up only for a known author; the last workstation agent seen for that
                // person is attached to the issue.
                authorAgentId = await context.AssetRepository.GetLastSeenWorkstationAgentIdByUsedById(author.Value);
            }

            // All attribute definitions are loaded with an empty DataQuery and passed to the
            // builder.
            var data = await context.AttributeDefinitionDAORepository.GetAllAsync(0, 0, new DataQuery());
            var attr = data.Data;

            var issueBuilder = new IssueBuilder(context, new SystemCallingUserService())
                .AddAuthorId(author)
                .AddAuthorAgentId(authorAgentId)
                .AddIssueTypeId(issueTypeId)
                .AddMailBoxConfigurationId(configuration.Id)
                .AddCommunicationChannel(CommunicationChannelCode.Email)
                .AddSubject(issueSubject)
                .AddDescription(mailContent)
                .AddAttributeDefinitions(attr);
            // The issue is only built here and saved later by AddIssueAsync. Relations queued
            // below use its Id before the issue itself is inserted.
            var issue = await issueBuilder.BuildAsync();

            //Parse issue number from mail subject:
            if (configuration.IncomingMailThreadingStrategy == MailThreadingStrategy.ByExpressionInSubject)
            {
                // The expression's first capture group becomes the external key. Example:
                // expression 'Case #(\d+)' on subject 'Re: Case #4711' stores ExternalKey '4711'.
                // A missing match, a missing group or a blank group leaves ExternalKey unset, and
                // an invalid pattern is logged and ignored.
                var expression = configuration.IncomingMailThreadingStrategyExpression;

                if (!string.IsNullOrWhiteSpace(expression))
                {
                    try
                    {
                        var regex = new Regex(expression);
                        var match = regex.Match(msg.Subject);
                        if (match.Success && match.Groups.Count > 1)
                        {
                            var issueNr = match.Groups[1].Value;
                            if (!string.IsNullOrWhiteSpace(issueNr))
                            {
                                issue.ExternalKey = issueNr;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        logger.LogError(e,
                            $"[{configuration.Name}] Problem with parsing issue number from mail subject using expression: {expression}");
                    }
                }
            }
            else if (configuration.IncomingMailThreadingStrategy == MailThreadingStrategy.ByExpressionInBody)
            {
                var expression = configuration.IncomingMailThreadingStrategyExpression;
                if (!string.IsNullOrWhiteSpace(expression))
                {
                    try
                    {
                        var regex = new Regex(expression);
                        // The body variant matches the sanitized content after HTML entity
                        // decoding, so '&amp;' in the mail reads as '&'. If decoding throws, the
                        // undecoded content is used. Unlike the subject variant, the captured key
                        // is trimmed.
                        var decodedMsg = mailContent;
                        try
                        {
                            decodedMsg = System.Web.HttpUtility.HtmlDecode(mailContent);
                        }
                        catch
                        {
                        }

                        var match = regex.Match(decodedMsg);
                        if (match.Success && match.Groups.Count > 1)
                        {
                            var externalKey = match.Groups[1].Value;
                            if (!string.IsNullOrWhiteSpace(externalKey))
                            {
                                issue.ExternalKey = externalKey.Trim();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        logger.LogError(e,
                            $"[{configuration.Name}] Problem with parsing issue number from mail body using expression: {expression}");
                    }
                }
            }

            // EmailId is this mail's Message-ID. EmailThreadId is the first References entry, or
            // the mail's own id when it has no references. FindIssueForMailAsync later matches
            // replies against both.
            issue.EmailId = msg.MessageId;
            issue.EmailThreadId = msg.References?.FirstOrDefault() ?? msg.MessageId;
            issue.ReporterId = author;
            issue.AuthorEmail = authorMail;
            issue.ReporterEmail = replyTo;
            // RecipientEmail lists every To address separated by '; '.
            if (msg.To?.Mailboxes != null)
                issue.RecipientEmail = String.Join("; ", msg.To.Mailboxes.Select(x => x.Address));

            // RecipientMails leaves out the mailbox's own login name, compared with exact
            // case-sensitive equality, and uses ';' without a space.
            string u = configuration.IncomingMailServerUsername;
            issue.RecipientMails =
                string.Join(";", msg.To?.Mailboxes?.Select(x => x.Address).Where(x => !x.Equals(u)).ToArray());
            issue.RecipientMailsBcc = string.Join(";", msg.Bcc?.Mailboxes?.Select(x => x.Address).ToArray());
            issue.RecipientMailsCc = string.Join(";", msg.Cc?.Mailboxes?.Select(x => x.Address).ToArray());

            // These builder calls fill reporter, organization and service-recipient fields from
            // the e-mail fields set just above, so they must run after them.
            await issueBuilder.UpdateIssueReporterParams(issue);
            await issueBuilder.UpdateIssueAuthorOrganizationAndOrganizationalStructure(issue);
            await issueBuilder.UpdateIssueServiceRecipientParams(issue);

            // Fallback organization match, used only when no ReporterOrganizationId was set. The
            // Reply-To address, or else the From address, is tested against each mask in
            // dictionary order, and the first match wins. Errors are logged and leave the
            // organization empty.
            var mail = issue.ReporterEmail ?? issue.AuthorEmail;
            if (!issue.ReporterOrganizationId.HasValue && !string.IsNullOrWhiteSpace(mail))
            {
                try
                {
                    foreach (var (k, v) in mailMask)
                    {
                        if (Domain.Entities.Organizations.Organization.CheckEmailMask(v, mail))
                        {
                            logger.LogInformation(
                                $"Found organization {k} for message '{msg.Subject}' using mask: {v} for address: {mail}.");
                            issue.ReporterOrganizationId = k;
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    logger.LogError(e, $"Problem matching organization for incoming mail: {issue.ReporterEmail}");
                }
            }

            // Candidates for content attachments are named parts that are inline or have no
            // disposition, plus any part referenced by cid: in the HTML body. Because && binds
            // tighter than ||, a part embedded in the body is taken even without a file name.
            var mailAttachments = msg.BodyParts?.OfType<MimePart>()
                .Where(x => !String.IsNullOrWhiteSpace(x.FileName) &&
                            (x.ContentDisposition?.Disposition == "inline" ||
                             x.ContentDisposition?.Disposition == null) ||
                            IsEmbeddedInBody(msg, x)).ToList();

            // Relations for content attachments use the ContentAttachment relation context. If
            // none exists, attachmentContext is null and the first content attachment throws when
            // its Id is read.
            var attachmentContext = context.IssueRelationContextRepository
                .GetBySystemCodeAsync(IssueAttachmentRelationContextCode.ContentAttachment).Result.Data
                .FirstOrDefault();

            var fileResourceService = new FileResourceService(context, (Microsoft.Extensions.Logging.ILogger)logger);

            // Allowed extensions and content types default to '*' when they are not configured.
            // Every attachment path below checks files against both values through
            // FileHelper.IsAllowed.
            var allowedExtensions = await context.Configuration.GetValueByKey(ConfigurationKey.AttachmentAllowedFileExtensions, "*");
            var allowedContentTypes = await context.Configuration.GetValueByKey(ConfigurationKey.AttachmentAllowedFileContentTypes, "*");

            // Adding MailRecipients as watchers to issue:
            var recipients = msg.To.Mailboxes?.ToList() ?? new List<MailboxAddress>();
            // To and Cc recipients are merged and de-duplicated by address, keeping the first
            // occurrence. Bcc recipients do not become observers.
            recipients.AddRange(msg.Cc.Mailboxes?.ToList() ?? new List<MailboxAddress>());
            recipients = recipients.DistinctBy(x => x.Address).ToList();

            if (recipients.Any())
            {
                logger.LogInformation($"[{configuration.Name}] Found To and CC recipients");
                // Relation context ids for person observers and group observers; a missing person
                // context stops only the person branch below.
                var personObserverContext =
                    (await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(
                        IssuePersonRelationContextCode.Observer));
                var teamObserverContext =
                    (await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(
                        IssueUserGroupRelationContextCode.ObserverGroup));
                foreach (var recipient in recipients)
                {
                    // Each recipient is first matched to a person by mail or proxy address, and to
                    // a user group by the group's mail.
                    var personId = await context.PersonDAORepository.GetPersonIdByMailIncludingProxyAddresses(recipient.Address
                        ?.ToLower());

                    //Adding observer group
                    var groupId = recipient.Address != null
                        ? (await context.UserGroupRepository.GetAllByMailAsync(recipient.Address.ToLower(), new DataQuery()))
                        .Data.FirstOrDefault()?.Id
                        : null;

                    // A recipient that matches a user group becomes an observer group if that
                    // relation does not exist yet. Only when no group matches is a matching person
                    // added as an individual observer, so one address never produces both.
                    if (groupId != null)
                    {
                        var groupRelationExists = await context.IssueRelationRepository
                            .ExistsIssueObserverGroupRelation(issue.Id, groupId.Value);

                        if (!groupRelationExists)
                        {
                            logger.LogInformation(
                                $"[{configuration.Name}] Adding observer group {groupId} to ticket ({issue.Subject}).");
                            var issueRelation = new IssueRelation
                            {
                                Id = Guid.NewGuid(),
                                DralaDexId = context.DralaDexId,
                                IssueId = issue.Id,
                                UserGroupId = groupId,
                                IssueRelationContextId = teamObserverContext,
                                CreatedDate = DateTime.UtcNow
                            };

                            // Queued in the same context as the issue and written by the commit in
                            // AddIssueAsync.
                            await context.IssueRelationRepository.AddAsync(issueRelation);
                        }
                    }
                    else if (personId != null && personObserverContext != null)
                    {
                        logger.LogInformation(
                            $"[{configuration.Name}] Adding user {personId} as observer to ticket ({issue.Subject}).");

                        var issueRelation = new IssueRelation()
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = context.DralaDexId,
                            IssueId = issue.Id,
                            PersonId = personId,
                            IssueRelationContextId = personObserverContext,
                            CreatedDate = DateTime.UtcNow
                        };

                        await context.IssueRelationRepository.AddAsync(issueRelation);
                    }
                }
            }

            // Handling attachments:
            if (mailAttachments != null)
            {
                foreach (var attachment in mailAttachments)
                {
                    // Only parts that are referenced from the HTML body and are images skip the
                    // allow check. Example: a cid-referenced image/png is kept unchecked, while a
                    // cid-referenced PDF is still checked.
                    if (!IsEmbeddedInBody(msg, attachment) || attachment.ContentType?.IsMimeType("image", "*") != true)
                    {
                        if (!FileHelper.IsAllowed(attachment.FileName, attachment.ContentType?.MimeType, allowedExtensions, allowedContentTypes))
                        {
                            logger.LogInformation($"[{configuration.Name}] Skipping attachment '{attachment.FileName}' of mail '{msg.Subject}', file type is not allowed by attachment configuration.");
                            continue;
                        }
                    }

                    // With inline true, the resource is named by its Content-ID when present and
                    // by its file name otherwise.
                    var commentAttachment = MimemPartToCommentAttachment(attachment, context, true);
                    var fileResource = commentAttachment.FileResource;
                    if (fileResource == null)
                        continue;

                    // The returned resource is used because its Id becomes the FileAttachmentId of
                    // the relation.
                    fileResource = await fileResourceService.SaveFileResource(fileResource);

                    var fileAttachment = new IssueRelation
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        IssueId = issue.Id,
                        FileAttachmentId = fileResource.Id,
                        IssueRelationContextId = attachmentContext.Id,
                        CreatedDate = DateTime.UtcNow
                    };
                    issue.IssueRelationIssue.Add(fileAttachment);
                    await context.IssueRelationRepository.AddAsync(fileAttachment);
                }
            }

            // Handling other attachments, skipping inline parts that were already saved:
            var inlineCids = (mailAttachments ?? Enumerable.Empty<MimePart>())
                .Select(x => x.ContentId)
                .Where(cid => !string.IsNullOrEmpty(cid))
                .ToHashSet();
            // inlineCids holds the Content-IDs of every candidate above, including those the allow
            // check skipped, so those entries of msg.Attachments are not stored again. Parts
            // without a Content-ID and entries that are not MimePart, such as attached messages,
            // always pass this filter.
            var otherAttachments = msg.Attachments
                .Where(x => x is not MimePart part || string.IsNullOrEmpty(part.ContentId) ||
                            !inlineCids.Contains(part.ContentId))
                .ToList();

            foreach (var attachmentEntity in otherAttachments)
            {
                FileResource fileResource;
                // Attached messages are stored as .eml files through
                // MessagePartToCommentAttachment, and other entity types are ignored.
                if (attachmentEntity is MimePart attachment)
                {
                    fileResource = MimemPartToCommentAttachment(attachment, context, false).FileResource;
                }
                else if (attachmentEntity is MessagePart msgAttachment)
                {
                    fileResource = MessagePartToCommentAttachment(msgAttachment, context, false).FileResource;
                }
                else continue;

                if (fileResource == null)
                    continue;

                // Unlike the content attachments, every file here is checked, images included,
                // using the name and content type of the converted resource.
                if (!FileHelper.IsAllowed(fileResource.Name, fileResource.ContentType, allowedExtensions, allowedContentTypes))
                {
                    logger.LogInformation($"[{configuration.Name}] Skipping attachment '{fileResource.Name}' of mail '{msg.Subject}', file type is not allowed by attachment configuration.");
                    continue;
                }

                fileResource = await fileResourceService.SaveFileResource(fileResource);

                // These relations are created without an IssueRelationContextId, while content
                // attachments use the ContentAttachment context.
                var fileAttachment = new IssueRelation
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    IssueId = issue.Id,
                    FileAttachmentId = fileResource.Id,
                    CreatedDate = DateTime.UtcNow
                };
                await context.IssueRelationRepository.AddAsync(fileAttachment);
            }

            return issue;
        }

        /// <summary>
        /// Converts mail to issue comment.
        /// </summary>
        /// <param name="msg">The message.</param>
        /// <param name="issue">The issue.</param>
        /// <param name="context">The context.</param>
        /// <param name="configuration">The configuration.</param>
        /// <returns></returns>
        private async Task<IssueComment> ConvertMailToCommentAsync(MimeMessage msg, Issue issue, DAOContext context,
            MailboxConfiguration configuration)
        {
            // As in ConvertMailToIssue, a mail without a From mailbox throws here and goes to
            // HandleFailedMessage.
            var authorMail = msg.From.Mailboxes.FirstOrDefault().Address?.ToLower();
            string mailContent = null;

            //Handle mail sanitization:
            try
            {
                var htmlSanitizationAllowedTags =
                    await context.Configuration.GetValueByKey(ConfigurationKey.AllowedHTMLTags, "");
                var htmlSanitizerOptions = new Pelbefen.Utilities.Others.HtmlSanitizerOptions();
                htmlSanitizerOptions.AllowedCustomTags = htmlSanitizationAllowedTags.Split(",", StringSplitOptions.RemoveEmptyEntries).ToHashSet();
                mailContent = Pelbefen.Utilities.Others.HtmlSanitizer.SanitizeHtmlMail(msg.HtmlBody, htmlSanitizerOptions);
            }
            catch (Exception e)
            {
                logger.LogError(e,
                    $"[{configuration.Name}] Problem sanitizing mail '{msg.Subject}' html body");
            }

            //Fallback to regular text
            mailContent ??= msg.TextBody?.Replace("\r\n", "<br>").Replace("\n", "<br>");

            //Get & validate author
            var author = await context.PersonDAORepository.GetPersonIdByMailIncludingProxyAddresses(authorMail);
            // The comment is written under the author's user identity. A known person without an
            // identity leaves this null.
            Guid? userIdentityId = null;
            if (author.HasValue)
            {
                userIdentityId = await context.PersonDAORepository.GetPersonUserIdentityId(author.Value);
            }

            // Unknown authors are rejected only when DoNotCreateIssueForForeignMails is set, the
            // same rule as for new issues.
            if (author == null && configuration.DoNotCreateIssueForForeignMails)
            {
                logger.LogInformation(
                    $"Cannot convert message '{msg.Subject}' to ticket comment. E-mail author is not present in Pelbefen userbase.");
                return null;
            }

            //setup comment split at marker
            if (!string.IsNullOrWhiteSpace(configuration.SplitMarker) && mailContent != null)
            {
                // Text from the first occurrence of SplitMarker on is cut off. Example: with
                // marker '-----Original', 'Thanks<br>-----Original...' becomes 'Thanks<br>'. A
                // marker that is not found leaves the content whole.
                int splitAt = mailContent.IndexOf(configuration.SplitMarker);
                if (splitAt != -1)
                {
                    mailContent = new string(mailContent
                        .Take(splitAt).ToArray());
                }
            }


            //Build issue comment:
            string u = configuration.IncomingMailServerUsername;
            // EmailId stores this mail's Message-ID, so a later reply that references it can be
            // matched through GetAllWithEmailIds in FindIssueForMailAsync.
            var issueComment = new IssueComment
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                EmailId = msg.MessageId,
                Content = mailContent,
                CreatedDate = DateTime.Now,
                UserIdentityId = userIdentityId,
                IssueId = issue.Id,
                MailBoxConfigurationId = configuration.Id,
                RecipientMailSubject = msg.Subject,
            };

            // A known author without a user identity is also rejected, again only with
            // DoNotCreateIssueForForeignMails. Without that flag the comment is kept with no
            // UserIdentityId.
            if (!userIdentityId.HasValue && configuration.DoNotCreateIssueForForeignMails)
            {
                logger.LogInformation(
                    $"Cannot convert message '{msg.Subject}' to issue comment. Author does not have identity connected to his user profile.");
                return null;
            }

            issueComment.AuthorEmail = authorMail;
            issueComment.RecipientMails =
                string.Join(";", msg.To?.Mailboxes?.Select(x => x.Address).Where(x => !x.Equals(u)).ToArray());
            issueComment.RecipientMailsBcc = string.Join(";", msg.Bcc?.Mailboxes?.Select(x => x.Address).ToArray());
            issueComment.RecipientMailsCc = string.Join(";", msg.Cc?.Mailboxes?.Select(x => x.Address).ToArray());
            // Unlike ConvertMailToIssue, a part without a file name is never taken here, even when
            // the HTML body references its cid.
            var mailAttachments = msg.BodyParts?.OfType<MimePart>().Where(x =>
                    !String.IsNullOrWhiteSpace(x.FileName) &&
                    (x.ContentDisposition?.Disposition == "inline" ||
                     x.ContentDisposition?.Disposition == null))
                .ToList();

            var allowedExtensions = await context.Configuration.GetValueByKey(ConfigurationKey.AttachmentAllowedFileExtensions, "*");
            var allowedContentTypes = await context.Configuration.GetValueByKey(ConfigurationKey.AttachmentAllowedFileContentTypes, "*");

            //Handling attachments:
            if (mailAttachments != null)
            {
                foreach (var attachment in mailAttachments)
                {
                    // The same rule as for issues: only body-referenced images skip the allow
                    // check.
                    if (!IsEmbeddedInBody(msg, attachment) || attachment.ContentType?.IsMimeType("image", "*") != true)
                    {
                        if (!FileHelper.IsAllowed(attachment.FileName, attachment.ContentType?.MimeType, allowedExtensions, allowedContentTypes))
                        {
                            logger.LogInformation($"[{configuration.Name}] Skipping attachment '{attachment.FileName}' of mail '{msg.Subject}', file type is not allowed by attachment configuration.");
                            continue;
                        }
                    }
                    
                    // Marked as content attachments. Their files are not saved here but in
                    // HandleMessageAsComment, before the comment is added.
                    var attch = MimemPartToCommentAttachment(attachment, context, true);
                    attch.ContentAttachment = true;
                    issueComment.Attachments.Add(attch);
                }
            }

            if (msg.Attachments != null)
            {
                // Regular attachments are converted, and attached messages become .eml resources.
                // A null from MessagePartToCommentAttachment, for a part without a message, is
                // skipped.
                foreach (var attachmentEntity in msg.Attachments.ToList())
                {
                    IssueCommentAttachment attachment;
                    if (attachmentEntity is MimePart mimediAttachment)
                    {
                        attachment = MimemPartToCommentAttachment(mimediAttachment, context, false);
                    }
                    else if (attachmentEntity is MessagePart msgAttachment)
                    {
                        attachment = MessagePartToCommentAttachment(msgAttachment, context, false);
                    }
                    else continue;

                    if (attachment != null)
                    {
                        // Checked against the resource name and content type that the conversion
                        // produced.
                        if (!FileHelper.IsAllowed(attachment.FileResource.Name, attachment.FileResource.ContentType, allowedExtensions, allowedContentTypes))
                        {
                            logger.LogInformation($"[{configuration.Name}] Skipping attachment '{attachment.FileResource.Name}' of mail '{msg.Subject}', file type is not allowed by attachment configuration.");
                        }
                        else
                        {
                            issueComment.Attachments.Add(attachment);
                        }
                    }
                }
            }
            
            return issueComment;
        }

        /// <summary>
        /// Decodes the part into raw bytes and wraps them in a new FileResource inside a new
        /// IssueCommentAttachment, both with fresh ids for the context's DralaDex. Nothing is saved
        /// here. Inline parts are named by Content-ID first and other parts by file name first:
        /// ContentId 'img1' with FileName 'logo.png' gives 'img1' inline and 'logo.png' otherwise.
        /// </summary>
        public static IssueCommentAttachment MimemPartToCommentAttachment(MimePart attachment,
            DAOContext context, bool inline)
        {
            using var memoryStream = new MemoryStream();
            // DecodeTo removes the content transfer encoding, such as base64, so the stored bytes
            // are the file itself.
            attachment.Content.DecodeTo(memoryStream);
            var bytes = memoryStream.ToArray();
            var fileResource =
                new IssueCommentAttachment
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    FileResource = new FileResource
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Content = bytes,
                        ContentLength = bytes.Length,
                        ContentType = attachment.ContentType.MimeType,
                        Name =
                            attachment.ContentId ??
                            attachment.FileName,
                    }
                };

            if (inline == false)
            {
                fileResource.FileResource.Name =
                    attachment.FileName ??
                    attachment.ContentId;
            }

            return fileResource;
        }

        /// <summary>
        /// Writes the whole attached message into a new FileResource and always appends .eml to the
        /// name. The name falls back from Content-ID to the disposition file name, then the
        /// subject, then a random msg_ name; for non-inline parts the Content-ID moves to the end.
        /// Example: non-inline, no file name, subject 'Invoice' gives 'Invoice.eml'.
        /// </summary>
        public static IssueCommentAttachment MessagePartToCommentAttachment(MessagePart attachment,
            DAOContext context, bool inline)
        {
            // A part without a message gives null, and callers skip it.
            if (attachment.Message == null)
                return null;
            using var memoryStream = new MemoryStream();
            attachment.Message.WriteTo(memoryStream);
            var bytes = memoryStream.ToArray();
            var fileResource =
                new IssueCommentAttachment
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    FileResource = new FileResource
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Content = bytes,
                        ContentLength = bytes.Length,
                        ContentType = attachment.ContentType.MimeType,
                        Name =
                            attachment.ContentId ??
                            attachment.ContentDisposition?.FileName ??
                            attachment.Message?.Subject ??
                            $"msg_{Guid.NewGuid()}",
                    }
                };

            if (inline == false)
            {
                fileResource.FileResource.Name =
                    attachment.ContentDisposition?.FileName ??
                    attachment.Message?.Subject ??
                    attachment.ContentId ??
                    $"msg_{Guid.NewGuid()}";
            }

            fileResource.FileResource.Name += ".eml";
            return fileResource;
        }

        /// <summary>
        /// Runs rules on the unsaved issue, inserts and commits it, and continues only when rows
        /// were written. It then completes auto-numbers, reloads the issue and runs registration
        /// rules, SLA binding and workflow automation, commits again and queues the issue for user
        /// access. Rules after the first commit receive the reloaded issue.
        /// </summary>
        private async Task AddIssueAsync(Issue issue, DAOContext context)
        {
            // mail does not contain issueId, so we need to create new issue
            var callingUserService = new SystemCallingUserService();

            // Runs before the insert, so any changes these rules make to the issue object are part
            // of the insert.
            await new RulesInvoker(EventType.BeforeRegisteredNewIssue, issue, context, serviceProvider).Invoke();

            await context.IssueRepository.AddAsync(issue);

            // The commit also writes the relations and attachments that ConvertMailToIssue queued.
            // Zero affected rows skips every follow-up step, so the issue gets no auto-numbers,
            // SLA or workflow here.
            var affectedRecords = await context.CommitAsync();
            if (affectedRecords != 0)
            {
                // A missing type or category is passed as Guid.Empty.
                await context.IssueRepository.CompleteIssueAutoNumbers(issue.Id, issue.IssueTypeId ?? Guid.Empty,
                    issue.IssueCategoryId ?? Guid.Empty);

                var addedIssue = (await context.IssueRepository.GetAsync(issue.Id)).Data?.FirstOrDefault();

                var issueTypes = await context.IssueTypeRepository.GetBySystemTypeCode(IssueTypeCode.Incident);
                var incidentType = issueTypes.Data.FirstOrDefault();
                issueTypes = await context.IssueTypeRepository.GetBySystemTypeCode(IssueTypeCode.Task);
                var toDoTaskType = issueTypes.Data.FirstOrDefault();

                await new RulesInvoker(EventType.RegisteredNewIssue, addedIssue, context, serviceProvider).Invoke();
                // Incidents also get RegisteredNewIcident and tasks get RegisteredNewTask, while
                // other types get only the general event. A missing Incident type throws here, and
                // a missing Task type throws for any issue that is not an incident.
                if (issue.IssueTypeId == incidentType.Id)
                {
                    await new RulesInvoker(EventType.RegisteredNewIcident, addedIssue, context,
                        serviceProvider).Invoke();
                }
                else if (issue.IssueTypeId == toDoTaskType.Id)
                {
                    await new RulesInvoker(EventType.RegisteredNewTask, addedIssue, context,
                        serviceProvider).Invoke();
                }

                // SLABinder and WorkflowAutomator work in the same context; the commit that
                // follows them saves their changes.
                var slaService = new SLABinder(issue.Id, context, callingUserService, serviceProvider);

                await slaService.Bind();

                var workflowAutomator = new WorkflowAutomator(addedIssue, context, serviceProvider);
                await workflowAutomator.AssignAndAutomate();
                
                await context.CommitAsync();

                var userAccessService = new IssueUserAccessService(context);
                // Queued only after the second commit.
                await userAccessService.AddIssueToQueue(issue.Id);
            }
        }

        /// <summary>
        /// Returns the mails that filters catch and removes them from msgs in place, so the caller
        /// keeps the rest. Checks run in order: From address substrings, header rules from
        /// IncomingMailHeaderFilter, subject substrings from IncomingMailSubjectFilter, then the
        /// MailFilter list. A match in one of the first three checks skips the remaining checks for
        /// that mail.
        /// </summary>
        List<MimeMessage> FilterMails(List<MimeMessage> msgs, MailboxConfiguration configuration, List<MailFilter> mailFilters)
        {
            var list = new List<MimeMessage>();

            var filteredAddresses =
                (configuration.IncomingMailFromFilter ?? "").Split(";", StringSplitOptions.RemoveEmptyEntries)
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(x => x.ToLower().Trim())
                .ToList();
            var mailSubjects =
                (configuration.IncomingMailHeaderFilter ?? "").Split(";", StringSplitOptions.RemoveEmptyEntries)
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(x => x.ToLower())
                .ToList();
            var mailHeaders =
                (configuration.IncomingMailSubjectFilter ?? "").Split(";", StringSplitOptions.RemoveEmptyEntries)
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(x => x.ToLower())
                .ToList();
            // Iterates over a copy, because matched mails are removed from msgs inside the loop.
            foreach (var msg in msgs.ToList())
            {
                if (filteredAddresses != null)
                {
                    if (msg.From.Mailboxes.Any(x =>
                            filteredAddresses.Any(y => x.Address?.ToLower().Contains(y) == true)))
                    {
                        msgs.Remove(msg);
                        list.Add(msg);
                        logger.LogInformation(
                            $"[{configuration.Name}] Message from: {msg.From} has been filtered (FROM FILTER)");
                        continue;
                    }
                }

                try
                {
                    if (mailSubjects != null)
                    {
                        //From smtp protocol hedears can have multiple value which are separated by ';'
                        //So, to allow header filter to have the same behaviour, separate them by ';' as well.
                        //Filters example: custom-alert:example;custom-alert;content-type:text/html,text/plain
                        //  First: checks for header 'custom-alert' which should be 'example'
                        //  Second: Checks if header has a key only, 'custom-alert' is the key
                        //  Third: 'content-type' is a key and 'text/html' or 'text/plain' are its allowed values.
                        bool shouldBeFiltered = false;
                        foreach (var header in mailSubjects)
                        {
                            // Example: for the rule 'content-type:text/html' the split gives key
                            // 'content-type' and values ['text/html']. A Content-Type header with
                            // value 'text/html' matches after lowercasing, but 'text/html;
                            // charset=utf-8' does not, because values are compared whole. An entry
                            // with more than one colon falls through to the key-only branch and is
                            // compared whole as a field name.
                            var items = header.Split(':');
                            if (items?.Length == 2)
                            {
                                var values = items[1].Split(',');
                                if (values?.Length >= 1 && msg.Headers.Any(x =>
                                        x.Field.ToLower() == items[0] &&
                                        values.Any(v => v == x.Value?.ToLower())))
                                {
                                    shouldBeFiltered = true;
                                    break;
                                }
                                else if (msg.Headers.Any(x => x.Field.ToLower() == items[0] &&
                                                              x.Value?.ToLower() == items[1]))
                                {
                                    shouldBeFiltered = true;
                                    break;
                                }
                            }
                            else if (msg.Headers.Any(x => x.Field.ToLower() == header))
                            {
                                shouldBeFiltered = true;
                                break;
                            }
                        }

                        if (shouldBeFiltered)
                        {
                            msgs.Remove(msg);
                            list.Add(msg);
                            logger.LogInformation(
                                $"[{configuration.Name}] Message from: {msg.From} has been filtered (HEADER FILTER)");
                            continue;
                        }
                    }
                }
                catch (Exception e)
                {
                    logger.LogError(e, $"[{configuration.Name}] Exception in mail filtering (HEADER FILTER)");
                }

                if (mailHeaders != null)
                {
                    // A lowercase substring test on the subject; a mail without a subject never
                    // matches.
                    if (mailHeaders.Any(fs => msg.Subject != null && msg.Subject.ToLower().Contains(fs)))
                    {
                        msgs.Remove(msg);
                        list.Add(msg);
                        logger.LogInformation(
                            $"[{configuration.Name}] Message from: {msg.From} has been filtered (SUBJECT FILTER)");
                        continue;
                    }
                }

                foreach (var mailFilter in mailFilters)
                {
                    if (string.IsNullOrWhiteSpace(mailFilter.Entry))
                        continue;

                    // Address filters need exact equality with a From address, and domain filters
                    // need a suffix match; both are lowercased and blank entries are skipped.
                    if (mailFilter.FilterType == MailIssueFilterType.AddressFilter)
                    {
                        if (msg.From.Mailboxes.Any(x => x.Address?.ToLower() == mailFilter.Entry?.ToLower()))
                        {
                            msgs.Remove(msg);
                            list.Add(msg);
                            logger.LogInformation(
                                $"[{configuration.Name}] Message from: {msg.From} has been filtered (Mail filter list - AddressFilter ({mailFilter.Entry}))");
                            continue;
                        }
                    }

                    if (mailFilter.FilterType == MailIssueFilterType.DomainFilter)
                    {
                        if (msg.From.Mailboxes.Any(x => x.Address?.ToLower().EndsWith(mailFilter.Entry?.ToLower()) == true))
                        {
                            msgs.Remove(msg);
                            list.Add(msg);
                            logger.LogInformation(
                                $"[{configuration.Name}] Message from: {msg.From} has been filtered (Mail filter list - DomainFilter ({mailFilter.Entry}))");
                            continue;
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Finds the issue a reply belongs to. The local function tries, depending on the strategy,
        /// references and an IssueId header (Hybrid) or a regex key in the subject or body. For
        /// every strategy it then tries a ##number## marker in the subject. If all of these fail,
        /// the mail's own Message-ID and first reference are looked up, and null makes
        /// HandleMailbox create a new issue.
        /// </summary>
        private async Task<Issue> FindIssueForMailAsync(MimeMessage mailMessage, MailboxConfiguration configuration,
            DAOContext context)
        {
            async Task<Issue> FindAssociatedIssueAsync()
            {
                // First, check if mail is referring to an issue by its references:
                if (configuration.IncomingMailThreadingStrategy == MailThreadingStrategy.Hybrid)
                {
                    // References plus In-Reply-To, de-duplicated, are tried in order, and the
                    // first reference that finds an issue wins.
                    var references = mailMessage?.References?.ToList() ?? new List<string>();
                    if (!string.IsNullOrWhiteSpace(mailMessage.InReplyTo))
                    {
                        references = references.Concat(new[] { mailMessage.InReplyTo }).ToList();
                    }

                    references = references.Distinct().ToList();

                    if (references?.Any() == true)
                    {
                        foreach (var reference in references)
                        {
                            // When several issues share a thread, issues from this mailbox come
                            // first and then the newest. An older issue from this mailbox
                            // therefore beats a newer issue from another mailbox.
                            var issue = (await context.IssueRepository.GetAllWithEmailOrThreadId(null, reference))
                                .Data?
                                .OrderByDescending(x => x.MailBoxConfigurationId == configuration.Id)
                                .ThenByDescending(x => x.CreatedDate)
                                .FirstOrDefault();
                            if (issue != null)
                                return issue;
                        }

                        // If no issue matches, the references are looked up as Message-IDs of
                        // stored comments. This matches replies to a mail that became a comment,
                        // and the issue of the first such comment is returned.
                        var comment = (await context.IssueCommentRepository.GetAllWithEmailIds(references))
                            .Data?.FirstOrDefault();

                        if (comment != null)
                        {
                            return (await context.IssueRepository.GetAsync(comment.IssueId)).Data?.FirstOrDefault();
                        }
                    }

                    // Last Hybrid fallback: an IssueId header holding a Guid. A header that does
                    // not parse is ignored.
                    if (mailMessage?.Headers?.Contains("IssueId") == true &&
                        Guid.TryParse(mailMessage.Headers["IssueId"], out var issueId))
                    {
                        return (await context.IssueRepository.GetAsync(issueId)).Data?.FirstOrDefault();
                    }
                }

                // Uses the same capture-group rule that ConvertMailToIssue used to set
                // ExternalKey, so the extracted key can be looked up by external key. A failed
                // lookup falls through to the ##number## check.
                if (configuration.IncomingMailThreadingStrategy == MailThreadingStrategy.ByExpressionInSubject)
                {
                    var expression = configuration.IncomingMailThreadingStrategyExpression;

                    if (!string.IsNullOrWhiteSpace(expression))
                    {
                        try
                        {
                            var regex = new Regex(expression);
                            var match = regex.Match(mailMessage.Subject);
                            if (match.Success && match.Groups.Count > 1)
                            {
                                var issueNr = match.Groups[1].Value;
                                if (!string.IsNullOrWhiteSpace(issueNr))
                                {
                                    var issue = (await context.IssueRepository.GetByExternalKey(issueNr)).Data
                                        ?.FirstOrDefault();
                                    if (issue != null)
                                        return issue;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            logger.LogError(e,
                                $"[{configuration.Name}] Problem with parsing issue number from mail subject using expression: {expression}");
                        }
                    }
                }

                if (configuration.IncomingMailThreadingStrategy == MailThreadingStrategy.ByExpressionInBody)
                {
                    var expression = configuration.IncomingMailThreadingStrategyExpression;
                    if (!string.IsNullOrWhiteSpace(expression))
                    {
                        try
                        {
                            var regex = new Regex(expression);
                            // Unlike ConvertMailToIssue, this matches the unsanitized HTML body,
                            // or the text body with <br> breaks, after entity decoding.
                            var decodedMsg = mailMessage.HtmlBody ??
                                             mailMessage.TextBody?.Replace("\r\n", "<br>").Replace("\n", "<br>");
                            try
                            {
                                decodedMsg = System.Web.HttpUtility.HtmlDecode(decodedMsg);
                            }
                            catch  { }
                            var match = regex.Match(decodedMsg);
                            if (match.Success && match.Groups.Count > 1)
                            {
                                var externalKey = match.Groups[1].Value?.Trim();
                                if (!string.IsNullOrWhiteSpace(externalKey))
                                {
                                    var issue = (await context.IssueRepository.GetByExternalKey(externalKey))
                                        .Data
                                        ?.FirstOrDefault();
                                    if (issue != null)
                                        return issue;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            logger.LogError(e,
                                $"[{configuration.Name}] Problem with parsing issue number from mail body using expression: {expression}");
                        }
                    }
                }

                // Third, we try find an issue using a "##{number}##" format in a subject
                if (mailMessage?.Subject?.Contains("##") == true)
                {
                    try
                    {
                        // Example: in subject 'Re: ##1234## printer' the first two '##' start at 4
                        // and 10. The text between them, from 6 for 4 characters, gives issue
                        // number '1234'.
                        var matches = mailMessage.Subject
                            .AllIndexesOf("##")
                            .ToList();

                        // Fewer than two markers ends the local search with null; the Message-ID
                        // lookup below still runs.
                        if (matches.Count < 2)
                            return null;

                        var issueNumber =
                            mailMessage.Subject.Substring(matches[0] + 2, matches[1] - (matches[0] + 2));

                        if (!string.IsNullOrWhiteSpace(issueNumber))
                        {
                            // Same ordering as for references: this mailbox's issues first, then
                            // the newest.
                            return (await context.IssueRepository.GetAllWithNumber(issueNumber)).Data
                                ?.OrderByDescending(x => x.MailBoxConfigurationId == configuration.Id)
                                .ThenByDescending(x => x.CreatedDate)
                                .FirstOrDefault();
                        }
                    }
                    catch
                    {
                    }
                }

                return null;
            }

            Issue associatedIssue = await FindAssociatedIssueAsync();

            // Finally, check if mail is reffering to issue by emailId:
            if (associatedIssue == null && !string.IsNullOrWhiteSpace(mailMessage.MessageId))
            {
                // Final fallback: the mail's own Message-ID and its first reference are matched
                // against stored issues. This finds a mail that was already turned into an issue
                // or that shares its thread id, with no mailbox preference.
                associatedIssue =
                    (await context.IssueRepository.GetAllWithEmailOrThreadId(mailMessage.MessageId,
                        mailMessage.References?.FirstOrDefault()))
                    .Data?
                    .FirstOrDefault();
            }

            return associatedIssue;
        }


        /// <summary>
        /// True only when the part has a Content-ID and the HTML body contains 'cid:' followed by
        /// it. Example: ContentId 'img1' with &lt;img src="cid:img1"&gt; gives true. Parts without
        /// a Content-ID, and mails without an HTML body, give false.
        /// </summary>
        private static bool IsEmbeddedInBody(MimeMessage msg, MimePart part)
        {
            if (!string.IsNullOrWhiteSpace(part.ContentId))
            {
                return msg.HtmlBody?.Contains("cid:" + part.ContentId) == true;
            }

            return false;
        }
    }
}
