/*
 * Parameters for a rule action that sends a Microsoft Teams message to recipients through a chosen
 * credential. Only contents are translated. ToJson HTML-decodes the inline translations in place
 * and copies them into the serialized ContentsTranslationsDecoded, and FromJson rebuilds them for
 * the given languages. IsHtml is stored alongside as a plain flag.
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
    public class SendMicrosoftTeamsMessageParamsVM : BaseRuleActionParamsVM
    {
        [Display(Name = "To")]
        [Required(ErrorMessage = "Recipients are required!")]
        [MaxLength(4000, ErrorMessage = "Recipients shouldn't have more than 4000 characters!")]
        public string To { get; set; }

        [Display(Name = "Credential")]
        [Required(ErrorMessage = "Credential are required!")]
        public Guid? CredentialId { get; set; }

        [JsonIgnore]
        [TranslationRequired]
        [Display(Name = "Contents")]
        public TranslationInlineVM ContentsTranslations { get; set; }

        public TranslationDto ContentsTranslationsDecoded { get; set; }

        [Display(Name = "Content is html")]
        public bool IsHtml { get; set; }

        [JsonIgnore]
        public EmailRecipientsVM RecipientsList { get; set; }

        [JsonIgnore]
        public PlaceholderFieldsVM PlaceHolderFields { get; set; }

        public override int ActionType => 137;

        /// <summary>
        /// Hides the base FromJson, so calls through a base reference skip this. With no contents
        /// DTO in the JSON, the contents stay empty for each language, and there is no legacy
        /// fallback.
        /// </summary>
        public new BaseRuleActionParamsVM FromJson(string value, List<LanguageCode> avalaibleLangugaes)
        {
            var result = JsonConvert.DeserializeObject<SendMicrosoftTeamsMessageParamsVM>(value);

            result.ContentsTranslations = new TranslationInlineVM(avalaibleLangugaes);

            if (result.ContentsTranslationsDecoded != null)
            {
                result.ContentsTranslations = TranslationInlineVM.FromDto(result.ContentsTranslationsDecoded, avalaibleLangugaes);
            }

            return result;
        }

        /// <summary>
        /// ContentsTranslations must be set first, by the list constructor or by FromJson. Entries
        /// are changed in place; for example, "&amp;amp;" becomes "&amp;".
        /// </summary>
        public override string ToJson()
        {
            foreach (var contentTranslation in ContentsTranslations.Entries)
            {
                contentTranslation.Text = HttpUtility.HtmlDecode(contentTranslation.Text);
            }
            ContentsTranslationsDecoded = GetTranslationDto(ContentsTranslations);

            return base.ToJson();
        }

        /// <summary>
        /// Fresh Guids for the DTO and for each entry on every call. Key and texts are copied.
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
        /// Only contents need preparing, because this action has no subject.
        /// </summary>
        public SendMicrosoftTeamsMessageParamsVM(List<LanguageCode> avalaibleLangugaes) : this()
        {
            ContentsTranslations = new TranslationInlineVM(avalaibleLangugaes);
        }

        public SendMicrosoftTeamsMessageParamsVM()
        {
        }

        /// <summary>
        /// No select list is built here, only recipients and placeholder fields for the HelpDesk
        /// module, and JSON ignores both.
        /// </summary>
        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            RecipientsList = new EmailRecipientsVM(localizer, apiContext, MHModule.HelpDesk);

            PlaceHolderFields = new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk);
        }
    }
}
