/*
 * Emails a person-based rule's message by queueing one mail per distinct recipient address.
 * DoActionAsync first fills placeholder fields through the base class. It then scans the HTML
 * contents for inline images whose src contains "cid:" and collects the matching file resource ids
 * as attachments. Next it picks the default mailbox configuration, or the first one when none is
 * flagged, and splits To into addresses. Each address gets its own queued message, with
 * recipient-specific placeholders replaced. AddToQueueAsync is a stub that returns null.
 */
using HtmlAgilityPack;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Shared.Notification;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.BusinessLogic.Services.Core.Documents;




using Newtonsoft.Json;
using System.Net.Http.Json;
using Pelbefen.Web.DTO;
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// To holds one or more addresses separated by ';' or ','. Contents is HTML that may carry
    /// placeholders and cid-referenced inline images.
    /// </summary>
    public class SendPersonEmailActionParams
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Contents { get; set; }
    }
    public class SendPersonEmailAction : PersonAction, IRuleAction
    {
        protected SendPersonEmailActionParams _params { get; private set; }
        public bool IsQueuable { get; set; } = false;
        public SendPersonEmailAction(Guid personId, SendPersonEmailActionParams _params, DAOContext context)
            : base(personId, context)
        {
            this._params = _params;
        }
        /// <summary>
        /// Returns a null Task rather than a completed one, so a caller must not await the result
        /// directly.
        /// </summary>
        public Task AddToQueueAsync()
        {
            // Does not support queueing
            return null;
        }

        public async Task DoActionAsync()
        {
            var queueService = new NotificationQueueService(context);
            // Shared placeholders are resolved once for the whole action; recipient-specific ones
            // are filled later, inside the per-address loop.
            var finalParams = await ReplacePlaceholderFields(_params);
            // Stays null when no cid image resolves, so messages are queued with FileResourceIds
            // null rather than an empty list.
            List<Guid> contentAttachmentIds = null;
            var inlineImages = finalParams.Contents?.GetInlineImageHtmlNodes();
            if (inlineImages?.Any() == true)
            {
                foreach (HtmlNode inlineImage in inlineImages)
                {
                    string src = inlineImage?.GetAttributeValue("src", null);
                    // Only sources containing "cid:" refer to stored file resources; for example
                    // "cid:abc" becomes the lookup key "abc".
                    if (src != null && src.Contains("cid:"))
                    {
                        // Replace strips every occurrence of "cid:", not only a leading one.
                        src = src.Replace("cid:", "");
                        var fileResource = context.FileResourceRepository.Get(src);
                        // An unknown id is skipped, and the mail still goes out without that
                        // attachment.
                        if (fileResource == null)
                        {
                            continue;
                        }
                        // Resources held in a file repository are loaded through
                        // FileResourceService, and the Id of the returned resource is the one
                        // attached.
                        if (fileResource.FileRepositoryId != null)
                        {
                            fileResource = await new FileResourceService(context).GetFileResource(fileResource);
                        }
                        if (contentAttachmentIds == null)
                        {
                            contentAttachmentIds = new List<Guid>();
                        }

                        // No de-duplication: an image referenced twice adds its id twice.
                        contentAttachmentIds.Add(fileResource.Id);
                    }
                }

            }

            var mailboxes = await context.MailboxConfiguration.GetAllAsync();
            // Prefers the mailbox flagged as default; the block below falls back to the first
            // configuration returned.
            MailboxConfiguration mailbox = mailboxes.Data.FirstOrDefault(item => item.IsDefault == true);
            if (mailbox == null)
            {
                mailboxes = await context.MailboxConfiguration.GetAllAsync();
                mailbox = mailboxes.Data.FirstOrDefault();
            }

            var recipients = finalParams.To.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Distinct();

            // One message per address keeps recipients out of each other's mail and lets
            // per-recipient placeholders differ.
            foreach (string recipient in recipients)
            {
                MailParameters parameters = new MailParameters()
                {
                    MailboxConfigurationId = mailbox.Id,
                    Recipients = new List<string> { recipient },
                    Title = finalParams.Subject,
                    Message = await ReplacePlaceholderFields_Recipient(recipient, finalParams.Contents),
                    FileResourceIds = contentAttachmentIds,
                };
                // The mail is placed on the notification queue through NotificationQueueService,
                // not sent inline here.
                await queueService.EnqueueEmail(parameters);
            }
        }
    }
}
