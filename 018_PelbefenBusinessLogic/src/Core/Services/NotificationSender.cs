/*
 * Runs a background loop that waits for the host's signal, loads every DralaDex id, purges old
 * queue rows at most once per calendar day, and then, for each id, takes up to 100 pending
 * NotificationQueue entries and dispatches each one by notification type to the e-mail, SMS,
 * Google Chat or Microsoft Teams sender. Each entry is marked InProgress and committed before its
 * send, then saved as Success or Failed with the error text and the sender's returned string.
 * Every read and write opens its own short-lived DAO context from the factory. The senders take
 * their settings from the entry's parameter dictionary, or from its CustomParameters string
 * (semicolon-separated "Key:value" segments, or JSON for two SMS providers). The only state kept
 * between passes is lastCleaningDate.
 */
using MimeContent = MimeKit.MimeContent;
using AutoMapper;
using FastReport.Data;
using FastReport.Utils;
using Google.Apis.HangoutsChat.v1.Data;
using Kendo.Mvc.Extensions;
using MediatR;
using Microsoft.Extensions.Logging;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using MimeKit;
using MimeKit.Utils;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Domain.Entities.NotificationQueues;
using Pelbefen.ExternalCommunication.GoogleApi;
using Pelbefen.ExternalCommunication.MicrosoftGraph;
using Pelbefen.ExternalCommunication.SMS;
using Pelbefen.Shared;
using Pelbefen.Shared.Credentials;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Shared.Notification;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Utilities.Extensions;
using SkiaSharp;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Web;

namespace Pelbefen.BusinessLogic.Core.Services
{
    using Pelbefen.Domain.Entities.NotificationQueues;
    public partial class NotificationSender
    {
        /// <summary>
        /// Source of every database context used here: a system context for the id list, and a
        /// per-id context for queue rows, credentials, mailboxes, configuration and file resources;
        /// each use disposes its context right after.
        /// </summary>
        private DAOContextFactory contextFactory;
        private readonly ILogger<NotificationSender> logger;
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Local date of the last cleaning that finished for all ids. It starts at MinValue, so the
        /// first pass after start-up always cleans, and it lives only in memory, so a restart
        /// cleans again.
        /// </summary>
        private DateTime lastCleaningDate = DateTime.MinValue.Date;

        public NotificationSender(DAOContextFactory contextFactory, ILogger<NotificationSender> logger, IServiceProvider serviceProvider)
        {
            this.contextFactory = contextFactory;
            this.logger = logger;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Loops until the token is cancelled, with each pass gated by host.WaitForWork so the host
        /// decides the pace. A failure for one id is logged and copied to host.LastError without
        /// stopping the other ids, and the pass still reports Success. An
        /// OperationCanceledException anywhere in a pass reports Cancelled and returns, so the
        /// "stopped" log line is written only when the while condition itself ends the loop.
        /// </summary>
        public async Task DoWorkAsync(CancellationToken token, IHorizonHostedService host)
        {
            logger.LogInformation("NotificationSender service started");

            int run = 0;
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await host.WaitForWork();

                    List<Guid> dralaDexIds = null;
                    if (dralaDexIds == null || run > 12)
                    {
                        try
                        {
                            run = 0;
                            using (SystemDAOContext daoContext = contextFactory.CreateContextForSystem())
                            {
                                dralaDexIds = await daoContext.DralaDexRepository.GetAllIds();
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.LogError(ex, "Notification queue - failed loading horizons");
                        }
                    }

                    // When the id query failed, the pass ends here without reporting any work
                    // status, and the loop goes back to WaitForWork for another attempt.
                    if (dralaDexIds == null) continue;

                    try
                    {
                        // A cleaning failure is only logged and does not block sending. Since
                        // lastCleaningDate is set only after every id is cleaned, the whole
                        // cleaning runs again on the next pass.
                        await ApplyPendingCleaning(dralaDexIds);
                    }
                    catch (Exception ex)
                    {
                        logger.LogError(ex, "Notification queue cleaning failed");
                    }

                    foreach (var dralaDexId in dralaDexIds)
                    {
                        // Cancellation between ids returns at once, without calling
                        // ReportWorkStatus and without the "stopped" log line.
                        if (token.IsCancellationRequested) return;

                        string result = string.Empty;
                        try
                        {
                            var notifications = new List<NotificationQueue>();
                            using (var daoContext = contextFactory.CreateContextForHorizon(dralaDexId))
                            {
                                // At most 100 Pending entries are read per id in one pass; any
                                // beyond that stay Pending until a later pass.
                                notifications = (await daoContext.NotificationQueue.GetLastWithStatus(NotificationStatus.Pending, 100)).Data;
                            }

                            foreach (var lastNotifficationRequest in notifications)
                            {
                                // The InProgress status is committed in its own context before the
                                // send starts. From then on the entry no longer matches the
                                // Pending query, so an entry left InProgress by an interrupted run
                                // is not picked up again by this loop.
                                using (var daoContext = contextFactory.CreateContextForHorizon(dralaDexId))
                                {
                                    lastNotifficationRequest.ChangeStatus(NotificationStatus.InProgress);
                                    await daoContext.NotificationQueue.EditAsync(lastNotifficationRequest);
                                    await daoContext.CommitAsync();
                                }

                                try
                                {
                                    // The string a sender returns becomes the entry's Result; most
                                    // senders return an empty string.
                                    result = await SendMessage(lastNotifficationRequest, dralaDexId);
                                    using (var daoContext = contextFactory.CreateContextForHorizon(dralaDexId))
                                    {
                                        lastNotifficationRequest.ChangeStatus(NotificationStatus.Success);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any sender exception is stored in full (type, message and
                                    // stack) in Error and marks the entry Failed, and the loop
                                    // moves on to the next entry of the same id.
                                    lastNotifficationRequest.Error = ex.ToString();
                                    lastNotifficationRequest.ChangeStatus(NotificationStatus.Failed);
                                }

                                lastNotifficationRequest.Result = result;
                                // The final status, Error and Result are saved through a new
                                // context because the context that loaded the entity has already
                                // been disposed. If this commit throws, the outer catch ends the
                                // work for this id and its remaining entries wait for a later
                                // pass.
                                using (var daoContext = contextFactory.CreateContextForHorizon(dralaDexId))
                                {
                                    await daoContext.NotificationQueue.EditAsync(lastNotifficationRequest);
                                    await daoContext.CommitAsync();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.LogError(ex, "Notification sending problem");
                            host.LastError = ex.ToString();
                        }
                    }
                    // These run after every id has been tried, even if some ids failed; those
                    // failures are visible only through the log and host.LastError.
                    run++;
                    await host.ReportWorkStatus(WorkScheduleStatus.Success);
                    dralaDexIds = null; //drop cache 
                }
                catch (OperationCanceledException)
                {
                    await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                    return; // Service stopped, exit loop and finish this try block gracefully
                }
            }

            logger.LogInformation("NotificationSender service stopped");
        }

        /// <summary>
        /// Runs only when the local date differs from lastCleaningDate. For each id it calls
        /// RemoveOlderThan with a cutoff of today's midnight minus 30 days and a batch size of
        /// 1000, committing each batch in a fresh context, and repeats while the call returns true.
        /// For example, a run on day D removes rows older than midnight of D-30 and may take
        /// several batches per id before the call returns false.
        /// </summary>
        public async Task ApplyPendingCleaning(List<Guid> dralaDexIds)
        {
            DateTime currentDate = DateTime.Now.Date;
            if (lastCleaningDate != currentDate)
            {
                foreach (var dralaDexId in dralaDexIds)
                {
                    bool recordsRemoved = false;
                    do
                    {
                        using (DAOContext context = this.contextFactory.CreateContextForHorizon(dralaDexId))
                        {
                            recordsRemoved = await context.NotificationQueue.RemoveOlderThan(currentDate.AddDays(-30), 1000);
                            await context.CommitAsync();
                        }
                    }
                    while (recordsRemoved);
                }

                // Set only after every id has been processed; an exception on any id leaves the
                // old date, so all ids are cleaned again on the next pass.
                lastCleaningDate = currentDate;
            }
        }

        /// <summary>
        /// Www and any unlisted type return an empty string without sending anything, and the
        /// caller still marks such entries Success.
        /// </summary>
        public async Task<string> SendMessage(NotificationQueue notification, Guid dralaDexId)
        {
            switch (notification.NotificationType)
            {
                case NotificationType.EMail:
                    return await SendMail(notification, dralaDexId);
                case NotificationType.Sms:
                    return await SendSMS(notification, dralaDexId);
                case NotificationType.GoogleChat:
                    return await SendGoogleChatMessage(notification, dralaDexId);
                case NotificationType.MicrosoftTeams:
                    return await SendMicrosoftTeamsMessage(notification, dralaDexId);
                case NotificationType.Www:
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Needs CredentialId and RequestId in the parameter dictionary and throws without them.
        /// The target space is the explicit SpaceId parameter when it is not blank; otherwise it is
        /// the LooseData mapping stored under the RequestId. After the first send for a RequestId
        /// that has neither, the returned space's Name is saved as the mapping. Later messages with
        /// the same RequestId therefore go to the same space. The method always returns an empty
        /// string.
        /// </summary>
        private async Task<string> SendGoogleChatMessage(NotificationQueue notification, Guid dralaDexId)
        {
            var parameters = notification.GetParametersDictionary();
            if (!parameters.ContainsKey("CredentialId") || !parameters.ContainsKey("RequestId"))
            {
                throw new Exception("Google chat message requires CredentialId and RequestId");
            }

            using (var context = contextFactory.CreateContextForHorizon(dralaDexId))
            {
                var credentialId = Guid.Parse(parameters["CredentialId"]);
                // RecipientGroup is optional and stays null when absent. The lookup returns the
                // same value the indexer would.
                var recipientGroup = parameters.ContainsKey("RecipientGroup")
                    ? parameters.FirstOrDefault(x => x.Key == "RecipientGroup").Value
                    : null;

                // A credential id that matches no row throws, so the entry is marked Failed with
                // this message.
                var credential = (await context.CredentialRepository.GetAsync(credentialId)).Data.FirstOrDefault();
                if (credential == null)
                {
                    throw new Exception($"Google chat credential with id {credentialId} not found");
                }

                var credentialData = credential.GetCredentialData<GoogleOAuthCredentialData>();
                var chatService = new GoogleChatService(credentialData);

                var requestId = parameters["RequestId"];
                // The stored value is parsed as an integer and cast to GoogleChatSpaceType; a null
                // value falls back to 0.
                var spaceType = (GoogleChatSpaceType)int.Parse(parameters["SpaceType"] ?? "0");
                var existingMapping = await context.LooseData.GetByKeyAsync(LooseDataOwner.GoogleChatMapping, requestId);
                var spaceId = existingMapping?.Value;
                // A non-blank SpaceId from the parameters overrides the stored mapping.
                if (!string.IsNullOrWhiteSpace(parameters["SpaceId"]))
                {
                    spaceId = parameters["SpaceId"];
                }

                //Add to external system
                Space response = await chatService.SendMessageAsync(requestId, notification.Title, notification.Message, notification.RecipientAddresses, recipientGroup, spaceId, spaceType);
                // A mapping is written only when a RequestId exists, no space id was known, no
                // mapping existed and the service returned a space. An explicitly supplied SpaceId
                // therefore never creates a mapping.
                if (requestId != null && spaceId == null && response != null && existingMapping == null)
                {
                    existingMapping = new LooseData()
                    {
                        DralaDexId = context.DralaDexId,
                        Key = requestId,
                        Value = response.Name,
                        OwnerId = LooseDataOwner.GoogleChatMapping
                    };
                    await context.LooseData.AddAsync(existingMapping);
                    await context.CommitAsync();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Needs CredentialId in the parameter dictionary. It collects inline files as Graph hosted
        /// content, loads the Microsoft credential, and passes the message, RecipientAddresses, the
        /// HTML flag and the hosted content to MicrosoftTeamsService. It returns an empty string.
        /// </summary>
        private async Task<string> SendMicrosoftTeamsMessage(NotificationQueue notification, Guid dralaDexId)
        {
            var parameters = notification.GetParametersDictionary();
            var isHtml = false;

            if (!parameters.ContainsKey("CredentialId"))
            {
                throw new Exception("Microsoft chat message requires CredentialId");
            }

            if (parameters.TryGetValue("IsHtml", out var param))
            {
                // The value is compared as a string with true.ToString(), which is "True", so the
                // comparison is exact and case-sensitive: "True" gives HTML, while "true" or "1"
                // give plain text.
                isHtml = param == true.ToString();
            }

            using (var context = contextFactory.CreateContextForHorizon(dralaDexId))
            {
                var hostedContent = new List<ChatMessageHostedContent>();
                // The ids come from the first CustomParameters segment that starts with
                // "FileResourceInlineIds:". For example, "X;FileResourceInlineIds:g1,g2;Y" yields
                // [g1, g2]. A segment that is not a valid GUID throws and fails the whole entry,
                // while ids with no resource row are logged and skipped.
                if (notification.CustomParameters?.Contains("FileResourceInlineIds:") ?? false)
                {
                    var resourceIds = notification.CustomParameters
                                    .Split(';')
                                    .First(x => x.StartsWith("FileResourceInlineIds:"))
                                    .Replace("FileResourceInlineIds:", string.Empty)
                                    .Split(',')
                                    .Select(x => Guid.Parse(x))
                                    .ToList();

                    foreach (var resourceId in resourceIds)
                    {
                        var resource = context.FileResourceRepository.Get(resourceId);
                        if (resource == null)
                        {
                            //Continue
                            logger.LogError($"Resource {resourceId} not found for {notification.Title} ({notification.Id})");
                            continue;
                        }

                        // Resources linked to a file repository are reloaded through
                        // FileResourceService before their Content is read.
                        if (resource.FileRepositoryId != null)
                        {
                            var fileResourceService = new FileResourceService(context);
                            resource = await fileResourceService.GetFileResource(resource);
                        }

                        // The Id and the Graph temporaryId are both set to the resource name.
                        var content = new ChatMessageHostedContent
                        {
                            AdditionalData = new Dictionary<string, object>
                            {
                                { "@microsoft.graph.temporaryId", resource.Name }
                            },
                            Id = resource.Name,
                            ContentBytes = resource.Content,
                            ContentType = resource.ContentType
                        };

                        hostedContent.Add(content);
                    }
                }

                // The credential is looked up only after all inline files are loaded; a missing
                // credential throws and marks the entry Failed.
                var credentialId = Guid.Parse(parameters["CredentialId"]);
                var credential = (await context.CredentialRepository.GetAsync(credentialId)).Data.FirstOrDefault();
                if (credential == null)
                {
                    throw new Exception($"Microsoft Teams credential with id {credentialId} not found");
                }

                var credentialData = credential.GetCredentialData<MicrosoftOAuthCredentialData>();
                var teamsService = new MicrosoftTeamsService(credentialData);

                await teamsService.SendMessageAsync(notification.Message, notification.RecipientAddresses, isHtml, hostedContent);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns an empty string without sending when the entry has no MailboxConfigurationId or
        /// the mailbox row is missing. It throws when the mailbox exists but its outgoing server is
        /// disabled. Otherwise it builds a MimeMessage with sender, recipients, optional threading
        /// and custom headers, and either a single HTML part or a multipart body with inline
        /// resources and attachments. It then sends the message through Mailbox.SendMailAsync and
        /// waits one second before returning an empty string.
        /// </summary>
        private async Task<string> SendMail(NotificationQueue notification, Guid dralaDexId)
        {
            if (notification.MailboxConfigurationId == null)
                return string.Empty;

            MailboxConfiguration mailBox;
            using (var context = this.contextFactory.CreateContextForHorizon(dralaDexId))
            {
                mailBox = (await context.MailboxConfiguration.GetAsync(notification.MailboxConfigurationId.Value)).Data.FirstOrDefault();
                if (mailBox != null && !mailBox.IsOutgoingMailServerEnabled)
                {
                    throw new Exception("Outgoing mail serwer must be enabled for mailbox " + mailBox.Name);
                }
            }

            if (mailBox == null)
                return string.Empty;

            // Each address list is split on commas, and blank or invalid parts are dropped without
            // logging. For example, three parts where one is blank and one fails
            // IsValidEmailAddress produce a single MailboxAddress with an empty display name. Cc
            // and bcc are null when their source string is null, and all three sequences are
            // evaluated only when enumerated.
            IEnumerable<MailboxAddress> to = notification.RecipientAddresses.Split(',').Where(x => !string.IsNullOrWhiteSpace(x) && x.IsValidEmailAddress()).Select(s => new MailboxAddress(string.Empty, s));
            var cc = notification.CCRecipientAddresses?.Split(',').Where(x => !string.IsNullOrWhiteSpace(x) && x.IsValidEmailAddress()).Select(s => new MailboxAddress(string.Empty, s));
            var bcc = notification.BCCRecipientAddresses?.Split(',').Where(x => !string.IsNullOrWhiteSpace(x) && x.IsValidEmailAddress()).Select(s => new MailboxAddress(string.Empty, s));
            var message1 = new MimeMessage();

            // The id from the first "ReplyToEmailId:" segment becomes both In-Reply-To and the
            // first References entry, which lets mail clients thread this message under the
            // earlier one.
            if (notification.CustomParameters?.Contains("ReplyToEmailId:") ?? false)
            {
                var emailId = notification.CustomParameters.Split(';').First(x => x.StartsWith("ReplyToEmailId:")).Replace("ReplyToEmailId:", string.Empty);
                message1.InReplyTo = emailId;
                message1.References.Add(emailId);
            }

            // Any failure to build the sender address is replaced by this generic exception, and
            // the original exception is not kept.
            try
            {
                message1.From.Add(new MailboxAddress(mailBox.SenderName, mailBox.SenderEmail));
            }
            catch
            {
                throw new Exception("Sender email cannot be empty");
            }

            message1.Subject = notification.Title;
            // A recipient that cannot be added is logged and skipped, and the mail is still sent
            // to the rest.
            foreach (var address in to)
            {
                try
                {
                    message1.To.Add(address);
                }
                catch (Exception ex)
                {
                    logger.LogError($"Cannot add email {address.ToString()} to mail {message1.Subject}: {ex.Message}");
                }
            }

            // The segment has the form "MailHeaders:Name+Value,Name2+Value2". Each pair is split
            // on '+' and only the first two pieces are used, so "X-A+b+c" adds header X-A with
            // value "b". The list is fully parsed before any header is added: a parse error adds
            // no headers, while an error from Headers.Add keeps the headers added before it. In
            // both cases the exception is swallowed and the mail is still sent.
            if (notification.CustomParameters?.Contains("MailHeaders:") ?? false)
            {
                try
                {
                    var mailHeaders = notification.CustomParameters
                                    .Split(';')
                                    .FirstOrDefault(x => x.StartsWith("MailHeaders:"))
                                    .Replace("MailHeaders:", string.Empty)
                                    .Split(',')
                                    .Select(x => new KeyValuePair<string, string>(x.Split('+')[0], x.Split('+')[1]))
                                    .ToList();

                    if (mailHeaders != null)
                    {
                        foreach (var (headerName, headerValue) in mailHeaders)
                        {
                            message1.Headers.Add(headerName, headerValue);
                        }
                    }
                }
                catch { }
            }

            // A multipart body is built only when CustomParameters mentions file ids; otherwise a
            // single HTML TextPart is used. Both paths place the mailbox SplitMarker the same way:
            // Top puts the marker, two <br> tags, then the message, and any other location puts
            // the marker after the message.
            var withFileResourceIds = notification.CustomParameters?.Contains("FileResourceIds:") ?? false;
            var withFileResourceInlineIds = notification.CustomParameters?.Contains("FileResourceInlineIds:") ?? false;
            if (withFileResourceIds || withFileResourceInlineIds)
            {
                var bodyBuilder = new BodyBuilder();
                if (!string.IsNullOrWhiteSpace(mailBox.SplitMarker))
                {
                    if (mailBox.SplitMarkerLocation == MailSplitMarkerLocation.Top)
                    {
                        bodyBuilder.HtmlBody = $"{mailBox.SplitMarker}<br><br>{notification.Message}";
                    }
                    else
                    {
                        bodyBuilder.HtmlBody = $"{notification.Message}<br><br>{mailBox.SplitMarker}";
                    }
                }
                else
                {
                    bodyBuilder.HtmlBody = notification.Message;
                }

                if (withFileResourceInlineIds)
                {
                    var resourceIds = notification.CustomParameters
                                .Split(';')
                                .First(x => x.StartsWith("FileResourceInlineIds:"))
                                .Replace("FileResourceInlineIds:", string.Empty)
                                .Split(',')
                                .Select(x => Guid.Parse(x))
                                .ToList();

                    foreach (var resourceId in resourceIds)
                    {
                        using (var context = this.contextFactory.CreateContextForHorizon(notification.DralaDexId))
                        {
                            var addInline = context.FileResourceRepository.Get(resourceId);
                            if (addInline == null)
                            {
                                //Continue
                                logger.LogError($"Resource {resourceId} not found for {notification.Title} ({notification.Id})");
                                continue;
                            }

                            if (addInline.FileRepositoryId != null)
                            {
                                var fileResourceService = new FileResourceService(context);
                                addInline = await fileResourceService.GetFileResource(addInline);
                            }

                            // Each inline file becomes a linked resource whose Content-Id is the
                            // resource name, so the HTML body can refer to it as cid followed by
                            // that name. Missing resources are logged and skipped.
                            var resource = bodyBuilder.LinkedResources.Add(addInline.Name, addInline.Content, MimeKit.ContentType.Parse(addInline.ContentType));
                            resource.ContentDisposition = new ContentDisposition(ContentDisposition.Inline);
                            resource.ContentId = addInline.Name;
                        }
                    }
                }

                if (withFileResourceIds)
                {
                    var resourceIds = notification.CustomParameters
                                    .Split(';')
                                    .First(x => x.StartsWith("FileResourceIds:"))
                                    .Replace("FileResourceIds:", string.Empty)
                                    .Split(',')
                                    .Select(x => Guid.Parse(x))
                                    .ToList();

                    // Regular attachments whose resource row is missing are skipped without a log
                    // entry, unlike inline files.
                    foreach (var resourceId in resourceIds)
                    {
                        using (var context = this.contextFactory.CreateContextForHorizon(notification.DralaDexId))
                        {
                            var addFile = context.FileResourceRepository.Get(resourceId);
                            if (addFile == null)
                            {
                                //Continue
                                continue;
                            }

                            if (addFile.FileRepositoryId != null)
                            {
                                var fileResourceService = new FileResourceService(context);
                                addFile = await fileResourceService.GetFileResource(addFile);
                            }

                            // Attachments are Base64-encoded with the stored name as file name.
                            // The Content-Id is the URL-encoded name, so "a b.pdf" becomes
                            // "a+b.pdf".
                            var attachmentResource = new MimePart(addFile.ContentType)
                            {
                                Content = new MimeContent(new MemoryStream(addFile.Content)),
                                ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                                ContentTransferEncoding = ContentEncoding.Base64,
                                FileName = addFile.Name,
                                ContentId = HttpUtility.UrlEncode(addFile.Name)
                            };

                            bodyBuilder.Attachments.Add(attachmentResource);
                        }
                    }
                }

                // BodyBuilder turns the HTML body, linked resources and attachments into the
                // matching multipart MIME structure.
                message1.Body = bodyBuilder.ToMessageBody();
            }
            else
            {
                //Default plain mail
                string htmlBody = "";

                if (!string.IsNullOrWhiteSpace(mailBox.SplitMarker))
                {
                    if (mailBox.SplitMarkerLocation == MailSplitMarkerLocation.Top)
                    {
                        htmlBody = $"{mailBox.SplitMarker}<br><br>{notification.Message}";
                    }
                    else
                    {
                        htmlBody = $"{notification.Message}<br><br>{mailBox.SplitMarker}";
                    }
                }
                else
                {
                    htmlBody = notification.Message;
                }

                message1.Body = new TextPart(MimeKit.Text.TextFormat.Html)
                {
                    Text = htmlBody
                };
            }

            // Cc and Bcc are added only when at least one valid address survived the filter.
            if (cc != null && cc.Any())
                message1.Cc.AddRange(cc);
            if (bcc != null && bcc.Any())
                message1.Bcc.AddRange(bcc);


            //Set manually message-id
            if (notification.CustomParameters?.Contains("EmailId:") ?? false)
            {
                // The value after "EmailId:" in the first matching segment replaces the message's
                // Message-Id; without that segment the Message-Id is left as MimeKit set it.
                var msgId = notification.CustomParameters.Split(';').FirstOrDefault(x => x.StartsWith("EmailId:"))?.Replace("EmailId:", string.Empty);
                if (msgId != null)
                {
                    message1.MessageId = msgId;
                }
            }

            await Mailbox.SendMailAsync(mailBox, message1);
            // The logged id is whatever Message-Id the message carries after sending.
            logger.LogInformation($"[{mailBox.Name}] Message with id {message1.MessageId} has been sent");

            //Wait for next mail to protect against marking the message as spam and blocking it by the recipient server
            await Task.Delay(TimeSpan.FromSeconds(1));

            return string.Empty;
        }

        /// <summary>
        /// Chooses the SMS channel from NotificationMethod. The GSM modem uses the first
        /// configuration row for GSMModemConfigurationId, PLUSGate builds its settings from four
        /// configuration keys that default to empty strings, and the other three providers delegate
        /// to their own methods. Any other method sends nothing, returns an empty string and leaves
        /// the entry to be marked Success.
        /// </summary>
        private async Task<string> SendSMS(NotificationQueue notification, Guid dralaDexId)
        {
            using (var context = this.contextFactory.CreateContextForHorizon(dralaDexId))
            {
                if (notification.NotificationMethod == NotificationMethod.GSMModem)
                {
                    var gsmModemConfig = (await context.GSMModemConfiguration.GetAsync(notification.GSMModemConfigurationId.Value)).Data[0];
                    this.SendSMSByGSMModem(notification, gsmModemConfig);
                    return string.Empty;
                }
                if (notification.NotificationMethod == NotificationMethod.PLUSGate)
                {
                    SMSPlusGateConfiguration plusGateConfiguration = new SMSPlusGateConfiguration()
                    {
                        ServiceId = await context.Configuration.GetValueByKey(ConfigurationKey.SMSPlusGateServiceId, ""),
                        UserLogin = await context.Configuration.GetValueByKey(ConfigurationKey.SMSPlusGateUserLogin, ""),
                        Password = await context.Configuration.GetValueByKey(ConfigurationKey.SMSPlusGateUserPassword, ""),
                        CertificateName = await context.Configuration.GetValueByKey(ConfigurationKey.SMSPlusGateCertificateName, "")
                    };
                    this.SendSMSByPlusGate(notification, plusGateConfiguration);
                    return string.Empty;
                }

                if (notification.NotificationMethod == NotificationMethod.ServerSMS_PL)
                {
                    return SendByServerSMS(notification);
                }

                if (notification.NotificationMethod == NotificationMethod.APIFonica)
                {
                    return await SendByAPIFonica(notification);
                }

                if (notification.NotificationMethod == NotificationMethod.SMSEagle)
                {
                    return await SendBySMSEagle(notification);
                }
            }

            return string.Empty;
        }

        private void SendSMSByGSMModem(NotificationQueue notification, Pelbefen.Domain.Entities.GSMModems.GSMModemConfigurationDO c)
        {
            // The stored parity number is cast to BitParity and passed on as the enum member's
            // name; the phone numbers and message go unchanged to SMSSender.
            SMSSender.HandlePortAndTrySend(new COMPortSettings()
            {
                DataBitsNumber = c.COMPortDataBitsNumber,
                ParityMode = ((BitParity)c.COMPortParityMode.Value).ToString(),
                Name = c.COMPortName,
                Speed = c.COMPortSpeed,
                StopBitsNumber = c.COMPortStopBitsNumber
            }, notification.PhoneNumbers, notification.Message);
        }

        /// <summary>
        /// Sends one GET request whose query values are URI-escaped, with nulls sent as empty
        /// strings. A client certificate is attached only when CertificateName is set and a
        /// certificate with that friendly name exists; otherwise the request goes without one. A
        /// response body that starts with one of the listed codes is thrown as the exception
        /// message, so it ends up in the entry's Error. Any other body is discarded, and the method
        /// returns nothing.
        /// </summary>
        private void SendSMSByPlusGate(NotificationQueue n, SMSPlusGateConfiguration c)
        {
            X509Certificate2 certificate = null;
            if (!string.IsNullOrEmpty(c.CertificateName))
            {
                certificate = this.FindCertificate(c.CertificateName);
            }
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(string.Format("https://api1.multiinfo.plus.pl/sendsms.aspx?dest={0}&serviceId={1}&password={2}&text={3}&login={4}",
                (object)Uri.EscapeDataString(n.PhoneNumbers ?? string.Empty),
                (object)Uri.EscapeDataString(c.ServiceId ?? string.Empty),
                (object)Uri.EscapeDataString(c.Password ?? string.Empty),
                (object)Uri.EscapeDataString(n.Message ?? string.Empty),
                (object)Uri.EscapeDataString(c.UserLogin ?? string.Empty)));

            if (certificate != null)
            {
                request.ClientCertificates.Add(certificate);
            }
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                using (var receiveStream = response.GetResponseStream())
                {
                    using (var reader = new StreamReader(receiveStream))
                    {
                        string result = reader.ReadToEnd();
                        // These are prefix checks, so "-1" also matches any body that begins with
                        // "-1", such as "-13".
                        if (result.StartsWith("-1") ||
                            result.StartsWith("-2") ||
                            result.StartsWith("-10") ||
                            result.StartsWith("-12") ||
                            result.StartsWith("-14") ||
                            result.StartsWith("-15") ||
                            result.StartsWith("-71") ||
                            result.StartsWith("-80") ||
                            result.StartsWith("-81") ||
                            result.StartsWith("-82") ||
                            result.StartsWith("-83") ||
                            result.StartsWith("-84") ||
                            result.StartsWith("-85") ||
                            result.StartsWith("-86"))
                        {
                            throw new Exception(result);
                        }
                    }
                }
            }
        }

        private async Task<string> SendByAPIFonica(NotificationQueue n)
        {
            // Here the whole CustomParameters string is read as JSON for
            // SendSMSActionCustomParams, not as the semicolon format used for mail. The stored
            // password is decrypted with SecretCryptography before use.
            var c = JsonConvert.DeserializeObject<SendSMSActionCustomParams>(n.CustomParameters);
            var apiFonica = new APIFonicaSMSSender(c.AuthorizationUser, SecretCryptography.Decrypt(c.AuthorizationPassword));
            // The provider's returned string becomes the entry's Result.
            return await apiFonica.SendMessage(c.SenderNumber, n.PhoneNumbers, n.Message);
        }

        private async Task<string> SendBySMSEagle(NotificationQueue n)
        {
            var c = JsonConvert.DeserializeObject<SendSMSActionCustomParams>(n.CustomParameters);
            var apiFonica = new SMSEagleSMSSender(c.AuthorizationUser, SecretCryptography.Decrypt(c.AuthorizationPassword));
            // Same JSON parameters as the APIFonica path, plus ModemNo to pick the modem; the
            // provider's returned string becomes the entry's Result.
            return await apiFonica.SendMessage(c.SenderNumber, n.PhoneNumbers, n.Message, c.ModemNo);
        }

        /// <summary>
        /// Searches the LocalMachine Personal store, read-only, for the first certificate whose
        /// FriendlyName exactly equals the given name, and returns null when none matches.
        /// </summary>
        private X509Certificate2 FindCertificate(string name)
        {
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            var cert = store.Certificates.OfType<X509Certificate2>().FirstOrDefault(x => x.FriendlyName == name);
            store.Close();

            return cert;
        }
    }
}
