/*
 * Parameters for a rule action that sends e-mail, with recipients, attachment options and
 * per-language subject and contents. Editing works on the TranslationInlineVM properties, which
 * JSON ignores. ToJson HTML-decodes the contents and copies both translations into the
 * TranslationDto properties that are serialized. FromJson rebuilds the inline translations for the
 * given languages from those DTOs or, when they are absent, from the older single Subject and
 * Contents strings. Translate fills the JSON-ignored lists, so a deserialized instance lacks them
 * until it runs.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams
{
    public class SendEmailParamsVM : BaseRuleActionParamsVM
    {
        [Display(Name = "To")]
        [Required(ErrorMessage = "Recipients are required!")]
        [MaxLength(4000, ErrorMessage = "Recipients shouldn't have more than 4000 characters!")]
        public string To { get; set; }

        [Display(Name = "CC")]
        [MaxLength(4000, ErrorMessage = "CC shouldn't have more than 4000 characters!")]
        public string CC { get; set; }

        [Display(Name = "Excluded e-mail adressess")]
        public string ExcludedEmailAdressess { get; set; }

        /// <summary>
        /// Older single-language subject. It is still serialized, and FromJson reads it only when
        /// no decoded translations are present.
        /// </summary>
        [Obsolete]
        [Display(Name = "Subject")]
        [MaxLength(1024, ErrorMessage = "Subject shouldn't have more than 1024 characters!")]
        public string Subject { get; set; }

        [JsonIgnore]
        [TranslationRequired]
        [Display(Name = "Subject")]
        [TranslationMaxLength(1024, ErrorMessage = "Subject shouldn't have more than 1024 characters!")]
        public TranslationInlineVM SubjectTranslations { get; set; }

        /// <summary>
        /// Serialized copy of SubjectTranslations, filled by ToJson and read back by FromJson.
        /// </summary>
        public TranslationDto SubjectTranslationsDecoded { get; set; }

        [Obsolete]
        [Display(Name = "Contents")]
        public string Contents { get; set; }

        [JsonIgnore]
        [TranslationRequired]
        [Display(Name = "Contents")]
        public TranslationInlineVM ContentsTranslations { get; set; }

        public TranslationDto ContentsTranslationsDecoded { get; set; }


        [Display(Name = "Attachments")]
        public IssueAttachmentType IncludeAttachments { get; set; }

        [Display(Name = "Files mask")]
        public string AttachmentsFileNameMask { get; set; }

        [Display(Name = "Report definition")]
        public Guid? ReportDefinitionId { get; set; }

        [Display(Name = "Group e-mails for recipient")]
        public bool IsGrouped { get; set; }

        [Display(Name = "Prefer single mail with multiple recipients")]
        public bool PreferSingleMailWithMultipleRecipients { get; set; }

        [JsonIgnore]
        public EmailRecipientsVM RecipientsList { get; set; }

        [JsonIgnore]
        public SelectList AvalaibleAttachmentTypes { get; private set; }

        [JsonIgnore]
        public PlaceholderFieldsVM PlaceHolderFields { get; set; }

        public override int ActionType => 0;


        /// <summary>
        /// Hides rather than overrides the base method. A call through a BaseRuleActionParamsVM
        /// reference reaches the one-argument base version, which skips the translation rebuilding
        /// done here.
        /// </summary>
        public new BaseRuleActionParamsVM FromJson(string value, List<LanguageCode> avalaibleLangugaes)
        {
            var result = JsonConvert.DeserializeObject<SendEmailParamsVM>(value);

            // Starts with empty translations for each available language, so both properties are
            // non-null whichever branch runs.
            result.SubjectTranslations = new TranslationInlineVM(avalaibleLangugaes);
            result.ContentsTranslations = new TranslationInlineVM(avalaibleLangugaes);

            // Only the contents DTO is checked. When it is present, both subject and contents are
            // rebuilt from their DTOs.
            if (result.ContentsTranslationsDecoded != null)
            {
                result.ContentsTranslations = TranslationInlineVM.FromDto(result.ContentsTranslationsDecoded, avalaibleLangugaes);
                result.SubjectTranslations = TranslationInlineVM.FromDto(result.SubjectTranslationsDecoded, avalaibleLangugaes);
            }
            else
            {
                // Fallback for JSON without decoded translations: the single legacy text is copied
                // into every language, so an old subject "Hi" becomes "Hi" for each available
                // language.
                result.SubjectTranslations.SetAllTranslations(result.Subject);
                result.ContentsTranslations.SetAllTranslations(result.Contents);
            }

            return result;
        }

        /// <summary>
        /// Mutates this instance before serializing. Contents are HTML-decoded in place, so
        /// "&amp;lt;p&amp;gt;" is stored as "&lt;p&gt;", and both DTO properties are overwritten.
        /// The subject is not decoded.
        /// </summary>
        public override string ToJson()
        {
            if (Contents != null)
            {
                Contents = HttpUtility.HtmlDecode(Contents);
            }
            // ContentsTranslations must already be set, by the list constructor or by FromJson.
            // The parameterless constructor leaves it null.
            foreach(var contentTranslation in ContentsTranslations.Entries)
            {
                contentTranslation.Text = HttpUtility.HtmlDecode(contentTranslation.Text);
            }
            ContentsTranslationsDecoded = GetTranslationDto(ContentsTranslations);
            SubjectTranslationsDecoded = GetTranslationDto(SubjectTranslations);

            return base.ToJson();
        }

        /// <summary>
        /// Each call assigns new Guids to the DTO and to every entry, so serializing the same
        /// object twice yields different ids. Key and per-language text are copied as is.
        /// </summary>
        private static TranslationDto GetTranslationDto(TranslationInlineVM translation) => new()
        {
            Id = Guid.NewGuid(),
            Key = translation.Key,
            Entries = translation.Entries.ConvertAll(x => new TranslationEntryDto
            {
                Id = Guid.NewGuid(),
                LanguageCode = x.LanguageCode,
                Text = x.Text,
            })
        };



        /// <summary>
        /// Chains to the parameterless constructor, then creates empty translations for the given
        /// languages, which ToJson needs.
        /// </summary>
        public SendEmailParamsVM(List<LanguageCode> avalaibleLangugaes) : this()
        {
            SubjectTranslations = new TranslationInlineVM(avalaibleLangugaes);
            ContentsTranslations = new TranslationInlineVM(avalaibleLangugaes);
        }

        public SendEmailParamsVM()
        {
        }

        /// <summary>
        /// Labels fall back to the English text when localizer is null. Option values are the
        /// IssueAttachmentType numbers as strings. Recipients and placeholder fields are built for
        /// the HelpDesk module.
        /// </summary>
        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            AvalaibleAttachmentTypes = new SelectList(new[]
            {
                new SelectListItem("---", ((int)IssueAttachmentType.None).ToString()),
                new SelectListItem(localizer?["Last comment attachments"].Value ?? "Last comment attachments", ((int)IssueAttachmentType.LastCommentAttachments).ToString()),
                new SelectListItem(localizer?["Issue attachments"].Value ?? "Issue attachments", ((int)IssueAttachmentType.IssueAttachments).ToString()),
                new SelectListItem(localizer?["Issue attachments with file name mask"].Value ?? "Issue attachments with file name mask", ((int)IssueAttachmentType.IssueAttachmentsWithFileNameMask).ToString()),
                new SelectListItem(localizer?["Report definition"].Value ?? "Report definition", ((int)IssueAttachmentType.ReportDefinition).ToString())
            }, nameof(SelectListItem.Value), nameof(SelectListItem.Text));

            RecipientsList = new EmailRecipientsVM(localizer, apiContext, MHModule.HelpDesk);

            PlaceHolderFields = new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk);
        }
    }
}
