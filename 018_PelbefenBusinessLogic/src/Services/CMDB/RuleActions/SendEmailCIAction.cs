/*
 * Queues emails about one configuration item or a group of them when a rule fires. The constructor
 * fills in missing subject and content translations. DoActionAsync picks the item list and hands
 * it to SendEmail. SendEmail substitutes placeholders, collects images whose src uses "cid:" per
 * language, picks a mailbox configuration and splits recipients by preferred language. It then
 * enqueues mail either once per language group or once per recipient.
 */
using HtmlAgilityPack;

using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.CMDB.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Mailboxes;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace Pelbefen.BusinessLogic.Services.CMDB.RuleActions
{
    /// <summary>
    /// Plain Subject and Contents go with their decoded translations, and the flags choose grouping
    /// and recipient batching.
    /// </summary>
    public class SendEmailCIActionParams
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public Domain.Entities.Translations.Translation SubjectTranslationsDecoded { get; set; }
        public string Contents { get; set; }
        public Domain.Entities.Translations.Translation ContentsTranslationsDecoded { get; set; }
        public bool IsGrouped { get; set; }
        public bool IsQueuable { get; set; }

        public bool PreferSingleMailWithMultipleRecipients { get; set; }
    }

    public class SendEmailCIAction : CIAction, IRuleAction
    {
        public bool IsQueuable { get; set; }

        protected SendEmailCIActionParams _params { get; private set; }
        protected List<Guid> ciIds { get; private set; }


        /// <summary>
        /// ciIds is read only when IsGrouped is set. The passed params object is itself changed
        /// when its translations are missing.
        /// </summary>
        public SendEmailCIAction(Guid ciId, SendEmailCIActionParams _params, DAOContext context, List<Guid> ciIds = null) : base(ciId, context)
        {
            this._params = _params;
            this.IsQueuable = _params.IsQueuable;

            // Building translations from the plain text lets SendEmail read both Decoded
            // properties without checking for null.
            if (this._params.ContentsTranslationsDecoded == null)
            {
                this._params.ContentsTranslationsDecoded = Domain.Entities.Translations.Translation.Create("", _params.Contents, _params.Contents);
            }
            if (this._params.SubjectTranslationsDecoded == null)
            {
                this._params.SubjectTranslationsDecoded = Domain.Entities.Translations.Translation.Create("", _params.Subject, _params.Subject);
            }

            this.ciIds = ciIds;
        }

        public Task AddToQueueAsync()
        {
            throw new NotSupportedException();
        }

        public async Task DoActionAsync()
        {
            // A new queue service is made on each call over the action's shared context.
            NotificationQueueService s = new NotificationQueueService(context);

            // Ungrouped actions mail about this.ciId alone, and grouped ones about the list given
            // at construction.
            if (!_params.IsGrouped)
            {
                await SendEmail(s, new() { this.ciId });
            }

            else
            {
                await SendEmail(s, this.ciIds);
            }

        }


        private async Task SendEmail(NotificationQueueService s, List<Guid> ciIds)
        {
            // All subject, body and recipient text below comes from this placeholder-replaced copy
            // rather than from _params.
            var rep = await ReplacePlaceholderFields(this._params, ciIds);

            SendEmailCIActionParams? @params = rep;
            List<Guid>? inlineIds = null;

            var cids = new List<(Shared.LanguageCode? LanguageCode, HtmlNode? HtmlNode)>();
            // Each translation entry's HTML is parsed on its own, so every image found is tagged
            // with that entry's language code.
            if (@params.ContentsTranslationsDecoded?.Entries?.Any() == true)
            {
                foreach (var entry in @params.ContentsTranslationsDecoded.Entries)
                {
                    var inlineImages = GetInlineImages(entry.Text);

                    if (inlineImages != null)
                    {
                        cids.AddRange(inlineImages.ConvertAll<(Shared.LanguageCode?, HtmlNode?)>(x => (entry.LanguageCode, x)));
                    }
                }
            }

            var inlineFileResourceIds = new List<(Shared.LanguageCode? LanguageCode, Guid FileId)>();

            // A src of "cid:abc" becomes "abc" and is looked up as a file resource. Images without
            // "cid:" or with an unknown id are skipped.
            if (cids?.Any() == true)
                foreach (var (LanguageCode, HtmlNode) in cids)
                {
                    var url = HtmlNode?.GetAttributeValue("src", null);
                    if (url != null && url.Contains("cid:"))
                    {
                        url = url.Replace("cid:", "");
                        var file = context.FileResourceRepository.Get(url);
                        if (file == null)
                            continue;
                        // Files held in a file repository are resolved through FileResourceService
                        // before their Id is recorded.
                        if (file.FileRepositoryId != null)
                            file = await new FileResourceService(context).GetFileResource(file);

                        inlineFileResourceIds.Add((LanguageCode, file.Id));
                    }
                }

            var defaultEmail = await context.MailboxConfiguration.GetAllAsync();

            // The configuration flagged IsDefault is used, or else the first one returned.
            var mailboxConfiguration = defaultEmail.Data.FirstOrDefault(item => item.IsDefault);
            if (mailboxConfiguration == null)
            {
                defaultEmail = await context.MailboxConfiguration.GetAllAsync();
                mailboxConfiguration = defaultEmail.Data.FirstOrDefault();
            }

            // For To "a@x;b@x,,a@x", splitting on ';' and ',' drops the empty entry and the
            // duplicate, giving [a@x, b@x].
            var recipients = @params.To.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();
            var defaultLanguageCode = await context.Configuration.GetApplicationDefaultLanguageAsync();

            // Recipients are grouped by preferred mail language, with the application default
            // passed as the fallback.
            var languages = context.PersonDAORepository.GetLanguageForMails(recipients, defaultLanguageCode);

            foreach (var (preferedLanguage, languageRecipients) in languages)
            {
                List<Guid>? localInlineIds = null;
                // A group gets images with no language code plus those from its own language's
                // content.
                var filtered = inlineFileResourceIds.Where(x => x.LanguageCode == null || x.LanguageCode == preferedLanguage).Select(x => x.FileId).ToList();
                if (inlineIds?.Any() == true)
                {
                    localInlineIds ??= new();
                    localInlineIds.AddRange(inlineIds);
                }

                if (filtered.Any())
                {
                    localInlineIds ??= new();
                    localInlineIds.AddRange(filtered);
                }

                // Subject and body are taken in the group's language.
                var p = new MailParameters
                {
                    MailboxConfigurationId = mailboxConfiguration.Id,
                    Title = @params.SubjectTranslationsDecoded.GetText(preferedLanguage),
                    Message = @params.ContentsTranslationsDecoded.GetText(preferedLanguage),
                    InlineFileResourceIds = localInlineIds,
                };


                // One mail carries all recipients of the language, or the same parameters object
                // is reused with Recipients replaced for each single recipient.
                if (_params.PreferSingleMailWithMultipleRecipients)
                {
                    p.Recipients = languageRecipients;
                    await s.EnqueueEmail(p);
                }
                else
                {
                    foreach (var singleRecepient in languageRecipients)
                    {
                        p.Recipients = new() { singleRecepient };
                        await s.EnqueueEmail(p);
                    }
                }
            }

        }

        /// <summary>
        /// HtmlAgilityPack's SelectNodes returns null when nothing matches, so null means the HTML
        /// has no img elements.
        /// </summary>
        private static List<HtmlNode>? GetInlineImages(string html)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(html);

            var inlineImages = doc.DocumentNode.SelectNodes("//img");
            if (inlineImages == null)
            {
                return null;
            }

            return inlineImages.ToList();
        }
    }
}
