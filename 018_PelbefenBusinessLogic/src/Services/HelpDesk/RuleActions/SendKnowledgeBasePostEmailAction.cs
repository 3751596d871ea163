/*
 * Turns a knowledge base post rule into queued notification emails, one per recipient address.
 * DoActionAsync decides who gets mail: if the params are not grouped, it sends once for the
 * current post. Otherwise it splits the To list, expands author, contributor, editor and reviewer
 * placeholders into a separate send per person, and sends the remaining plain addresses once with
 * all post ids. Each send goes through SendEmail, which reads the shared params field whose To
 * value DoActionAsync overwrites just before every call. SendEmail replaces placeholders, attaches
 * inline images referenced by cid, picks a mailbox and enqueues one email per address.
 */
using HtmlAgilityPack;
using MailKit;
using MimeKit;
using Newtonsoft.Json.Linq;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.HelpDesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Principal;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{

    /// <summary>
    /// Adds no members of its own; of the inherited settings, this action reads IsGrouped and To
    /// directly.
    /// </summary>
    public class SendKnowledgebasePostEmailParams : SendEmailActionParams
    {

        public SendKnowledgebasePostEmailParams()
        {
        }
    }
    public class SendKnowledgeBasePostEmailAction : KnowledgeBasePostAction, IRuleAction
    {
        /// <summary>
        /// Shared between DoActionAsync and SendEmail; its To is rewritten before each SendEmail
        /// call, so the object passed to the constructor is modified by a grouped run.
        /// </summary>
        SendKnowledgebasePostEmailParams sendKnowledgebasePostEmailParams;

        public SendKnowledgeBasePostEmailAction(Guid knowledgeBasePostId, SendKnowledgebasePostEmailParams sendKnowledgebasePostEmailParams, DAOContext context, List<Guid> positIds = null) : base(knowledgeBasePostId, context, positIds)
        {
            this.sendKnowledgebasePostEmailParams = sendKnowledgebasePostEmailParams;
        }

        public bool IsQueuable { get; set; }

        public async Task AddToQueueAsync()
        {
        }

        public async Task DoActionAsync()
        {
            NotificationQueueService notificationQueueService = new NotificationQueueService(context);


            // if not grouped send the email for this post only
            if (!sendKnowledgebasePostEmailParams.IsGrouped)
            {
                // The single id is wrapped in a collection expression because SendEmail expects a
                // list of post ids.
                await SendEmail(notificationQueueService, [knowledgeBasePostId]);
                return;
            }

            var distinctTo = sendKnowledgebasePostEmailParams.To.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Distinct();
            var plainTo = new List<string>();
            foreach (var to in distinctTo)
            {

                // Narrows To to this one entry; the placeholder branches below replace it again
                // with each resolved address.
                sendKnowledgebasePostEmailParams.To = to;


                // Contains means any entry holding the placeholder text takes this branch, and the
                // checks run in order, so an entry holding both the author and another placeholder
                // is treated as author only.
                if (to.Contains("@{Author}"))
                {
                    // Each group pairs a person id (Key) with that person's post ids (Value), so
                    // each author gets a separate send with just their own posts.
                    var authorIds = await context.KnowledgeBasePostRepository.GetAllGroupedByAuthorId(postIds);
                    foreach (var creatorIdToEmail in authorIds)
                    {
                        var email = await context.PersonDAORepository.GetFirstPersonEmail(creatorIdToEmail.Key);
                        // People with no email on record are skipped silently, with no fallback
                        // address.
                        if (!string.IsNullOrEmpty(email))
                        {
                            sendKnowledgebasePostEmailParams.To = email;
                            await SendEmail(notificationQueueService, creatorIdToEmail.Value);
                        }
                    }
                    // Skipping to the next entry keeps placeholder entries out of plainTo.
                    continue;
                }
                // The pattern has no closing brace, so any placeholder that starts with this text
                // matches.
                if (to.Contains("@{Contributors.All"))
                {
                    var contributorIds = await context.KnowledgeBasePostRepository.GetAllGroupedByContributorId(postIds);
                    foreach (var contributorIdToEmail in contributorIds)
                    {
                        var email = await context.PersonDAORepository.GetFirstPersonEmail(contributorIdToEmail.Key);
                        if (!string.IsNullOrEmpty(email))
                        {
                            sendKnowledgebasePostEmailParams.To = email;
                            await SendEmail(notificationQueueService, contributorIdToEmail.Value);
                        }
                    }
                    continue;
                }
                if (to.Contains("@{Editors.All"))
                {
                    var editorIds = await context.KnowledgeBasePostRepository.GetAllGroupedByEditorId(postIds);
                    foreach (var editorIdToEmail in editorIds)
                    {
                        var email = await context.PersonDAORepository.GetFirstPersonEmail(editorIdToEmail.Key);
                        if (!string.IsNullOrEmpty(email))
                        {
                            sendKnowledgebasePostEmailParams.To = email;
                            await SendEmail(notificationQueueService, editorIdToEmail.Value);
                        }
                    }
                    continue;
                }
                if (to.Contains("@{Reviewers.All"))
                {
                    var reviewerIds = await context.KnowledgeBasePostRepository.GetAllGroupedByReviewerId(postIds);
                    foreach (var reviewerIdToEmail in reviewerIds)
                    {
                        var email = await context.PersonDAORepository.GetFirstPersonEmail(reviewerIdToEmail.Key);
                        if (!string.IsNullOrEmpty(email))
                        {
                            sendKnowledgebasePostEmailParams.To = email;
                            await SendEmail(notificationQueueService, reviewerIdToEmail.Value);
                        }
                    }
                    continue;
                }
                // Only entries that matched no placeholder are kept here, to be sent together
                // after the loop.
                plainTo.Add(to);

            }

            // Runs after every entry has been handled and sends the full list of post ids to the
            // plain recipient entries only.
            if (plainTo.Any())
            {
                // Joined with ';' so SendEmail can split them again into one email each.
                sendKnowledgebasePostEmailParams.To = string.Join(";", plainTo);
                await SendEmail(notificationQueueService, postIds);
            }
        }

        /// <summary>
        /// Uses whatever To the params field currently holds, so callers must set it before each
        /// call.
        /// </summary>
        private async Task SendEmail(NotificationQueueService notificationQueueService, List<Guid> postIsd)
        {
            var paramsWithReplacedFields = await ReplacePlaceholderFields(sendKnowledgebasePostEmailParams);

            List<Guid> contentAttachmentIds = null;
            // Find inline images referenced in HTML content and add their file IDs to attachments
            var inlineImages = GetInlineImages(paramsWithReplacedFields.Contents);

            // The null check on the result lets a null image list count as no images.
            if (inlineImages?.Any() == true)
            {

                // Resolve images referenced by cid and add their file IDs to attachments
                foreach (var node in inlineImages)
                {
                    // A missing src attribute yields null and the node is skipped.
                    var src = node?.GetAttributeValue("src", null);
                    if (src != null && src.Contains("cid:"))
                    {
                        // For example "cid:abc" becomes "abc", which is then used as the file
                        // resource key.
                        var filePathId = src.Replace("cid:", "");
                        var dbFile = context.FileResourceRepository.Get(filePathId);
                        if (dbFile == null)
                        {
                            // An image whose file is not found is left out of the attachments
                            // rather than failing the send.
                            continue;
                        }
                        if (dbFile.FileRepositoryId != null)
                        {
                            // Files held in a file repository are resolved through
                            // FileResourceService, and the resolved file's Id is what gets
                            // attached.
                            dbFile = await new FileResourceService(context).GetFileResource(dbFile);
                        }
                        
                        // The list is created only when an image is found, so FileResourceIds
                        // stays null for emails with no inline images.
                        contentAttachmentIds ??= new List<Guid>();
                        contentAttachmentIds.Add(dbFile.Id);

                    }
                }
            }
            var mailboxConfigurationResult = await context.MailboxConfiguration.GetAllAsync();
            // Prefers the mailbox flagged as default and falls back to the first mailbox in the
            // second lookup.
            var mailbox = mailboxConfigurationResult.Data.FirstOrDefault(item => item.IsDefault);
            if (mailbox == null)
            {
                mailboxConfigurationResult = await context.MailboxConfiguration.GetAllAsync();
                mailbox = mailboxConfigurationResult.Data.FirstOrDefault();
            }

            // Queue one email per distinct recipient
            var distinctTo = paramsWithReplacedFields.To.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Distinct();
            foreach (var to in distinctTo)
            {
                // Every recipient gets the same subject, contents and attachment list, but only
                // its own address in Recipients.
                var mailParams = new MailParameters()
                {
                    MailboxConfigurationId = mailbox.Id,
                    Recipients = new List<string> { to },
                    Title = paramsWithReplacedFields.Subject,
                    Message = paramsWithReplacedFields.Contents,
                    FileResourceIds = contentAttachmentIds
                };
                await notificationQueueService.EnqueueEmail(mailParams);
            }
        }

    }
}
