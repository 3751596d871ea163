/*
 * Sends a notification e-mail for one configuration item relation or for a group of them by
 * queueing messages through NotificationQueueService. DoActionAsync chooses the relation ids.
 * SendEmail then fills placeholders and collects cid: inline images per language from the HTML
 * contents. It picks a mailbox, groups recipients by preferred language and enqueues either one
 * mail per language group or one per recipient. GetInlineImages parses the HTML for img elements.
 * The context and relationId fields are inherited from CIRelationAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using HtmlAgilityPack;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.CMDB.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.CMDB.RuleActions;

public class SendEmailCIRelationAction : CIRelationAction, IRuleAction
{
    public bool IsQueuable { get; set; }

    protected SendEmailCIRelationActionParams _params { get; private set; }

    protected List<Guid> relationIds { get; private set; }

    /// <summary>
    /// Missing translations are built from the plain Subject and Contents. They are written onto
    /// the passed params object itself, so the caller sees the change. relationIds is read only
    /// when the params are grouped.
    /// </summary>
    public SendEmailCIRelationAction(Guid relationId, SendEmailCIRelationActionParams _params, DAOContext context, List<Guid> relationIds = null) : base(relationId, context)
    {
        this._params = _params;
        IsQueuable = _params.IsQueuable;
        if (this._params.ContentsTranslationsDecoded == null)
        {
            this._params.ContentsTranslationsDecoded = Translation.Create("", _params.Contents, _params.Contents);
        }

        if (this._params.SubjectTranslationsDecoded == null)
        {
            this._params.SubjectTranslationsDecoded = Translation.Create("", _params.Subject, _params.Subject);
        }

        this.relationIds = relationIds;
    }

    /// <summary>
    /// Queueing this action is not supported; callers must run DoActionAsync instead.
    /// </summary>
    public Task AddToQueueAsync()
    {
        throw new NotSupportedException();
    }

    public async Task DoActionAsync()
    {
        NotificationQueueService s = new NotificationQueueService(context);
        // Ungrouped params send only for the relation this action was built for. Grouped params
        // pass the constructor's relationIds list to the same send path.
        if (!_params.IsGrouped)
        {
            await SendEmail(s, new List<Guid>() { relationId });
        }
        else
        {
            await SendEmail(s, relationIds);
        }
    }

    private async Task SendEmail(NotificationQueueService s, List<Guid> relationIds)
    {
        // Replace placeholder fields
        SendEmailCIRelationActionParams prepararedParams = await ReplacePlaceholderFields(_params, relationIds);
        List<Guid> listOfFileResourceIds = null;
        // Get inline images
        List<(LanguageCode? Language, HtmlNode HtmlNode)> inlineImagesForEveryLanguage = new List<(LanguageCode?, HtmlNode)>();
        if (prepararedParams.ContentsTranslationsDecoded != null && prepararedParams.ContentsTranslationsDecoded.Entries?.Any() == true)
        {
            foreach (var entry in prepararedParams.ContentsTranslationsDecoded.Entries)
            {
                // Each contents language is parsed separately, so every image is tagged with the
                // language whose text holds it. Later it is attached only to mails in that
                // language.
                List<HtmlNode> imagesForLanguage = GetInlineImages(entry.Text);
                if (imagesForLanguage is not null)
                {
                    inlineImagesForEveryLanguage.AddRange(
                        imagesForLanguage.ConvertAll<(LanguageCode?, HtmlNode)>(x => (entry.LanguageCode, x))
                    );
                }
            }
        }
        
        List<(LanguageCode? Language, Guid FileResourceId)> fileResourceIdsForLanguages =
            new List<(LanguageCode? Language, Guid FileResourceId)>();
        
        if (inlineImagesForEveryLanguage?.Any() == true)
        {
            foreach (var inlineImage in inlineImagesForEveryLanguage)
            {
                string srcAttribute = inlineImage.HtmlNode?.GetAttributeValue("src", null);
                // Only "cid:" sources are looked up; the rest of the src after removing the prefix
                // is used as the file resource key, and a missing resource is skipped.
                if (srcAttribute != null && srcAttribute.Contains("cid:"))
                {
                    srcAttribute = srcAttribute.Replace("cid:", "");
                    FileResource fileResource = context.FileResourceRepository.Get(srcAttribute);
                    if (fileResource == null)
                    {
                        continue;
                    }

                    // Resources kept in a file repository are loaded through FileResourceService,
                    // and the id is taken from the loaded result.
                    if (fileResource.FileRepositoryId != null)
                    {
                        var fileContents = await new FileResourceService(context).GetFileResource(fileResource);
                        fileResource = fileContents;
                    }
                    fileResourceIdsForLanguages.Add(
                        (inlineImage.Language, fileResource.Id)
                    );
                }
            }
        }

        var mailboxConfigurations = (await context.MailboxConfiguration.GetAllAsync()).Data;
        // The mailbox flagged as default is preferred. Otherwise the first configured mailbox is
        // used, fetched with a second query.
        var mailboxConfiguration = mailboxConfigurations.FirstOrDefault(item => item.IsDefault)
                                   ?? (await context.MailboxConfiguration.GetAllAsync()).Data.FirstOrDefault();
      
        // Addresses may be separated by semicolons or commas; empty parts are dropped and exact
        // duplicates removed, so "a@x;b@x,,a@x" gives a@x and b@x. Parts are not trimmed, so "
        // b@x" and "b@x" stay distinct.
        var recipients = prepararedParams.To.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();
        LanguageCode fallbackLanguage = await context.Configuration.GetApplicationDefaultLanguageAsync();
        // Fetch prefered language for each recipient, defaulting to the fallback language.
        var personsLanguages = context.PersonDAORepository.GetLanguageForMails(recipients, fallbackLanguage);
        // Each pair holds a language and the addresses that share it. Subject, body and images are
        // chosen once per pair.
        foreach(var (preferedLanguage, language) in personsLanguages)
        {
            List<Guid> inlineFileResourceIds = null;
            // Images with no language apply to every pair; the others apply only when their
            // language matches this pair's.
            var fileResourceIdsForLanguage = fileResourceIdsForLanguages.Where(
                x => !x.Language.HasValue || x.Language == preferedLanguage
                ).Select(x => x.FileResourceId).ToList();

            if (listOfFileResourceIds?.Any() == true)
            {
                inlineFileResourceIds ??= new List<Guid>();
                inlineFileResourceIds.AddRange(listOfFileResourceIds);
            }

            if (fileResourceIdsForLanguage.Any())
            {
                inlineFileResourceIds ??= new List<Guid>();
                inlineFileResourceIds.AddRange(fileResourceIdsForLanguage);
            }
            
            MailParameters mailParameters = new MailParameters()
            {
                MailboxConfigurationId = mailboxConfiguration.Id,
                Title = prepararedParams.SubjectTranslationsDecoded.GetText(preferedLanguage),
                Message = prepararedParams.ContentsTranslationsDecoded.GetText(preferedLanguage),                    
                InlineFileResourceIds = inlineFileResourceIds                                
            };
            // Single-mail mode enqueues one message for the whole language group. Otherwise the
            // same MailParameters object is reused with Recipients swapped for each address, which
            // gives one queued mail per address.
            if (_params.PreferSingleMailWithMultipleRecipients)
            {
                mailParameters.Recipients = language;    //send email to multiple recipients                    
                await s.EnqueueEmail(mailParameters);
                continue;
            }

            //send email individualy to each recipient                
            foreach (var L in language)
            {
                mailParameters.Recipients = new List<string>() { L };
                await s.EnqueueEmail(mailParameters);
            }                
        }
    }

      
    /// <summary>
    /// HtmlAgilityPack's SelectNodes returns null when nothing matches, so null here means the HTML
    /// has no img element, and the caller skips it.
    /// </summary>
    private static List<HtmlNode> GetInlineImages(string html)
    {
        var doc = new HtmlDocument();
        doc.LoadHtml(html);

        var imgNodes = doc.DocumentNode.SelectNodes("//img");
        if (imgNodes is null)
        {
            return null;
        }
        return imgNodes.ToList();
    }
}
