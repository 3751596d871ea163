/*
 * Parameters for a rule action that posts a Google Chat message, either to users and groups (Mode
 * 0) or to a given space (Mode 1). Subject and contents follow the e-mail action's pattern: inline
 * translations for editing and TranslationDto copies for JSON. FromJson recomputes Mode from
 * SpaceId. Validate adds the fields each mode needs on top of the attribute rules. Translate fills
 * recipients, placeholders and the space type list.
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
    public class SendGoogleChatMessageParamsVM : BaseRuleActionParamsVM, IValidatableObject
    {
        /// <summary>
        /// 0 targets users through To and RequestId, and 1 targets SpaceId. FromJson derives this
        /// value from SpaceId, so a stored value is not kept.
        /// </summary>
        public int Mode { get; set; }

        [Display(Name = "To (user)")]
        [MaxLength(4000, ErrorMessage = "Recipients shouldn't have more than 4000 characters!")]
        public string To { get; set; }

        [Display(Name = "To (group)")]
        [MaxLength(300)]
        public string ToGroup { get; set; }

        [Display(Name = "Credential")]
        [Required(ErrorMessage = "Credential are required!")]
        public Guid? CredentialId { get; set; }


        [Display(Name = "Room identifier (RequestId)")]
        public string RequestId { get; set; }

        [Display(Name = "Room identifier (SpaceId)")]
        public string SpaceId { get; set; }

        [Display(Name = "Space type")]
        public GoogleChatSpaceType SpaceType { get; set; }
        public SelectList AvalaibleSpaceTypes { get; set; }

        /// <summary>
        /// Unlike ContentsTranslations, this carries no TranslationRequired. Validate requires it
        /// only in Mode 0.
        /// </summary>
        [JsonIgnore]
        [Display(Name = "Subject")]
        [TranslationMaxLength(1024, ErrorMessage = "Subject shouldn't have more than 1024 characters!")]
        public TranslationInlineVM SubjectTranslations { get; set; }

        public TranslationDto SubjectTranslationsDecoded { get; set; }

        [JsonIgnore]
        [TranslationRequired]
        [Display(Name = "Contents")]
        public TranslationInlineVM ContentsTranslations { get; set; }

        public TranslationDto ContentsTranslationsDecoded { get; set; }

        [JsonIgnore]
        public EmailRecipientsVM RecipientsList { get; set; }

        [JsonIgnore]
        public PlaceholderFieldsVM PlaceHolderFields { get; set; }

        public override int ActionType => 136;

        /// <summary>
        /// Same rebuilding as the e-mail action but with no legacy fallback. Without a contents
        /// DTO, both translations stay empty for each language.
        /// </summary>
        public new BaseRuleActionParamsVM FromJson(string value, List<LanguageCode> avalaibleLangugaes)
        {
            var result = JsonConvert.DeserializeObject<SendGoogleChatMessageParamsVM>(value);

            result.SubjectTranslations = new TranslationInlineVM(avalaibleLangugaes);
            result.ContentsTranslations = new TranslationInlineVM(avalaibleLangugaes);

            if (result.ContentsTranslationsDecoded != null)
            {
                result.ContentsTranslations = TranslationInlineVM.FromDto(result.ContentsTranslationsDecoded, avalaibleLangugaes);
                result.SubjectTranslations = TranslationInlineVM.FromDto(result.SubjectTranslationsDecoded, avalaibleLangugaes);
            }

            // Example: a SpaceId of "abc" gives Mode 1. A null, empty or blank SpaceId gives Mode
            // 0.
            result.Mode = !string.IsNullOrWhiteSpace(result.SpaceId) ? 1 : 0;
            return result;
        }

        /// <summary>
        /// HTML-decodes contents entries in place and refreshes both DTOs before serializing.
        /// ContentsTranslations and SubjectTranslations must already be set.
        /// </summary>
        public override string ToJson()
        {
            foreach (var contentTranslation in ContentsTranslations.Entries)
            {
                contentTranslation.Text = HttpUtility.HtmlDecode(contentTranslation.Text);
            }
            ContentsTranslationsDecoded = GetTranslationDto(ContentsTranslations);
            SubjectTranslationsDecoded = GetTranslationDto(SubjectTranslations);

            return base.ToJson();
        }

        /// <summary>
        /// New Guids for the DTO and for each entry on every call.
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



        public SendGoogleChatMessageParamsVM(List<LanguageCode> avalaibleLangugaes) : this()
        {
            SubjectTranslations = new TranslationInlineVM(avalaibleLangugaes);
            ContentsTranslations = new TranslationInlineVM(avalaibleLangugaes);
        }

        public SendGoogleChatMessageParamsVM()
        {
            // The doubled braces escape interpolation, so the default is the literal text
            // ox_{RecipientId}. Newtonsoft uses this constructor when deserializing, so the
            // default survives JSON that lacks RequestId.
            RequestId = $"ox_{{RecipientId}}";
        }

        /// <summary>
        /// Labels come from localizer directly, so it must not be null here. Option values are the
        /// GoogleChatSpaceType numbers as strings.
        /// </summary>
        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            RecipientsList = new EmailRecipientsVM(localizer, apiContext, MHModule.HelpDesk);
            PlaceHolderFields = new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk);

            AvalaibleSpaceTypes = new SelectList(new List<SelectListItem>
            {
                new(localizer["Collaboration"].Value, ((int)GoogleChatSpaceType.Collaboration).ToString()),
                new(localizer["Announcements"].Value, ((int)GoogleChatSpaceType.Announcements).ToString())
            }, nameof(SelectListItem.Value), nameof(SelectListItem.Text));
        }

        /// <summary>
        /// The class itself lists IValidatableObject, so validation through that interface reaches
        /// this method. Mode 0 needs RequestId, To and non-empty subject entries. Mode 1 needs
        /// SpaceId. Any other Mode adds no errors. Each failure is reported against its own
        /// property.
        /// </summary>
        public new IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Messages are resolved through the localizer registered for BaseRuleActionParamsVM in
            // the validation context's services.
            var localizationService = (IStringLocalizer)validationContext.GetService(typeof(IStringLocalizer<BaseRuleActionParamsVM>));
            if (Mode == 0 && string.IsNullOrWhiteSpace(RequestId))
            {
                yield return new ValidationResult(localizationService["Field is required"].Value, new[] { nameof(RequestId) });
            }
            if (Mode == 0 && string.IsNullOrWhiteSpace(To))
            {
                yield return new ValidationResult(localizationService["Field is required"].Value, new[] { nameof(To) });
            }

            // SubjectTranslations must be non-null here, as set by the list constructor or by
            // FromJson.
            if (Mode == 0 && SubjectTranslations.HasEmptyEntries())
            {
                yield return new ValidationResult(localizationService["Field is required"].Value, new[] { nameof(SubjectTranslations) });
            }

            if (Mode == 1 && string.IsNullOrWhiteSpace(SpaceId))
            {
                yield return new ValidationResult(localizationService["Field is required"].Value, new[] { nameof(SpaceId) });
            }
        }
    }
}
