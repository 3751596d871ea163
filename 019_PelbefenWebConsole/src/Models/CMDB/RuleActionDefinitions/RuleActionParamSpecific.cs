/*
 * Holds the parameters of two rule actions that send e-mail, one for configuration items and one
 * for CI relations. The two classes match except for the action type and the business object used
 * for placeholders. Subject and contents are edited as per-language translation models that are
 * excluded from JSON. ToJson HTML-decodes the contents and copies both models into serialized DTO
 * properties. FromJson rebuilds the models from those DTOs or, when the contents DTO is absent,
 * seeds them from the plain Subject and Contents strings. Translate loads the recipient list and
 * placeholder fields used by the edit form.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Pelbefen.Web.Console.Models.CMDB.RuleActionDefinitions;

#region Send CI E-mail 

/// <summary>
/// Rule action definition implementation (parameters) for the "Send CI E-mail" action
/// </summary>
public class SendCIEmailParams : BaseRuleActionParamsVM
{
    /// <summary>
    /// Required, and limited to 4000 characters as a single string; nothing here splits it into
    /// separate addresses.
    /// </summary>
    [Display(Name = "To")]
    [Required(ErrorMessage = "Recipients are required!")]
    [MaxLength(4000, ErrorMessage = "Recipients shouldn't have more than 4000 characters!")]
    public string To { get; set; }

    /// <summary>
    /// Marked obsolete but still serialized, because FromJson falls back to it when no contents DTO
    /// is present.
    /// </summary>
    [Obsolete]
    [Display(Name = "Subject")]
    [MaxLength(1024, ErrorMessage = "Subject shouldn't have more than 1024 characters!")]
    public string Subject { get; set; }

    /// <summary>
    /// Form model only: JsonIgnore keeps it out of the JSON, and the translation attributes
    /// validate it with a 1024-character limit.
    /// </summary>
    [JsonIgnore]
    [TranslationRequired]
    [Display(Name = "Subject")]
    [TranslationMaxLength(1024, ErrorMessage = "Subject shouldn't have more than 1024 characters!")]
    public TranslationInlineVM SubjectTranslations { get; set; }

    /// <summary>
    /// Serialized form of SubjectTranslations, filled by ToJson and read back by FromJson.
    /// </summary>
    public TranslationDto SubjectTranslationsDecoded { get; set; }

    [Obsolete]
    [Display(Name = "Contents")]
    public string Contents { get; set; }

    /// <summary>
    /// Required in every translation but, unlike the subject, has no length limit.
    /// </summary>
    [JsonIgnore]
    [TranslationRequired]
    [Display(Name = "Contents")]
    public TranslationInlineVM ContentsTranslations { get; set; }

    /// <summary>
    /// FromJson checks whether this is present in the JSON to choose between the DTOs and the plain
    /// strings.
    /// </summary>
    public TranslationDto ContentsTranslationsDecoded { get; set; }

    [Display(Name = "Group e-mails for recipient")]
    public bool IsGrouped { get; set; }

    [Display(Name = "Prefer single mail with multiple recipients")]
    public bool PreferSingleMailWithMultipleRecipients { get; set; }

    /// <summary>
    /// List of e-mail recipients from settings
    /// </summary>
    [JsonIgnore]
    public EmailRecipientsVM RecipientsList { get; set; }

    /// <summary>
    /// List of placeholders for CI
    /// </summary>
    [JsonIgnore]
    public PlaceholderFieldsVM PlaceHolderFields { get; set; }

    /// <summary>
    /// Ties these parameters to the SendEmailCI value of RuleActionTypeEnum, returned as an int.
    /// </summary>
    public override int ActionType { get { return (int)RuleActionTypeEnum.SendEmailCI; } }

    /// <summary>
    /// Not an override: it takes the language list so that each translation model is built for the
    /// currently available languages.
    /// </summary>
    public BaseRuleActionParamsVM FromJson(string value, List<LanguageCode> avalaibleLangugaes)
    {
        var decodedParams = JsonConvert.DeserializeObject<SendCIEmailParams>(value);

        // Fresh models are created first so the fallback branch has objects to fill; the DTO
        // branch replaces them.
        decodedParams.SubjectTranslations = new TranslationInlineVM(avalaibleLangugaes);
        decodedParams.ContentsTranslations = new TranslationInlineVM(avalaibleLangugaes);

        // Only the contents DTO is tested. When it exists, the subject DTO is read too, because
        // ToJson always writes the two together.
        if (decodedParams.ContentsTranslationsDecoded != null)
        {
            decodedParams.ContentsTranslations = TranslationInlineVM.FromDto(decodedParams.ContentsTranslationsDecoded, avalaibleLangugaes);
            decodedParams.SubjectTranslations = TranslationInlineVM.FromDto(decodedParams.SubjectTranslationsDecoded, avalaibleLangugaes);
        }
        else
        {
            // Example: JSON with Subject "Alert" and no DTOs gives subject translations seeded
            // with "Alert" through SetAllTranslations.
            decodedParams.SubjectTranslations.SetAllTranslations(decodedParams.Subject);
            decodedParams.ContentsTranslations.SetAllTranslations(decodedParams.Contents);
        }

        return decodedParams;
    }

    /// <summary>
    /// Changes this instance before serializing: Contents and every contents entry are replaced by
    /// their HTML-decoded text, and both DTO properties are rebuilt. Both translation models must
    /// be set first, as the language-list constructor or FromJson does; the parameterless
    /// constructor leaves them null.
    /// </summary>
    public override string ToJson()
    {
        if (Contents != null)
        {
            // Example: "&lt;b&gt;Hi&lt;/b&gt;" becomes "<b>Hi</b>". The subject is not decoded.
            Contents = HttpUtility.HtmlDecode(Contents);
        }

        foreach (var item in ContentsTranslations.Entries)
        {
            item.Text = HttpUtility.HtmlDecode(item.Text);
        }

        // Runs right before base.ToJson so the serialized DTOs match the edited models, which JSON
        // itself ignores.
        ContentsTranslationsDecoded = GetTranslationDto(ContentsTranslations);
        SubjectTranslationsDecoded = GetTranslationDto(SubjectTranslations);

        return base.ToJson();
    }

    /// <summary>
    /// Leaves both translation models null; JSON deserialization uses this constructor.
    /// </summary>
    public SendCIEmailParams()
    {
    }

    public SendCIEmailParams(List<LanguageCode> avalaibleLangugaes) : this()
    {
        SubjectTranslations = new(avalaibleLangugaes);
        ContentsTranslations = new(avalaibleLangugaes);
    }

    /// <summary>
    /// Builds form helpers that are excluded from JSON: recipients for the CMDB module with no
    /// business object, and placeholder fields for configuration items.
    /// </summary>
    public override void Translate(IStringLocalizer localizer, Pelbefen.Web.ApiClient.ApiContext apiContext)
    {
        RecipientsList = new EmailRecipientsVM(
            localizer: localizer,
            apiContext: apiContext,
            module: MHModule.CMDB,
            businessObject: null);

        PlaceHolderFields = new();

        PlaceHolderFields.InitializeAsync(
            localizer: localizer,
            apiContext: apiContext,
            module: MHModule.CMDB,
            businessObject: (int)BusinessObjectType.ConfigurationItem,
            templateType: null);
    }

    /// <summary>
    /// Copies the key and each entry's language and text into a DTO. The DTO and every entry get
    /// new Guids, so the ids change on each save; ConvertAll keeps the entry order.
    /// </summary>
    private static TranslationDto GetTranslationDto(TranslationInlineVM translation)
    {
        return new TranslationDto
        {
            Id = Guid.NewGuid(),
            Key = translation.Key,
            Entries = translation.Entries.ConvertAll(x => new TranslationEntryDto
            {
                Id = Guid.NewGuid(),
                LanguageCode = x.LanguageCode,
                Text = x.Text
            })
        };
    }
}
#endregion


#region Send CI Relation E-mail 

/// <summary>
/// Rule action definition implementation (parameters) for the "Send CI Relation E-mail" action
/// </summary>
public class SendCIRelationEmailParams : BaseRuleActionParamsVM
{
    /// <summary>
    /// Same validation rules as the recipients field of the CI e-mail action.
    /// </summary>
    [Display(Name = "To")]
    [Required(ErrorMessage = "Recipients are required!")]
    [MaxLength(4000, ErrorMessage = "Recipients shouldn't have more than 4000 characters!")]
    public string To { get; set; }


    /// <summary>
    /// Obsolete but still serialized, and kept for the FromJson fallback.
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
    /// Filled by ToJson from SubjectTranslations and read back by FromJson.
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

    [Display(Name = "Group e-mails for recipient")]
    public bool IsGrouped { get; set; }

    [Display(Name = "Prefer single mail with multiple recipients")]
    public bool PreferSingleMailWithMultipleRecipients { get; set; }

    /// <summary>
    /// List of e-mail recipients from settings
    /// </summary>
    [JsonIgnore]
    public EmailRecipientsVM RecipientsList { get; set; }

    /// <summary>
    /// List of placeholders for CI relation
    /// </summary>
    [JsonIgnore]
    public PlaceholderFieldsVM PlaceHolderFields { get; set; }

    /// <summary>
    /// The action type and the placeholder business object are the only differences from
    /// SendCIEmailParams.
    /// </summary>
    public override int ActionType { get { return (int)RuleActionTypeEnum.SendCIRelationEmail; } }

    /// <summary>
    /// Same flow as SendCIEmailParams.FromJson: the DTOs are used when the contents DTO is present,
    /// otherwise the plain strings.
    /// </summary>
    public BaseRuleActionParamsVM FromJson(string value, List<LanguageCode> avalaibleLangugaes)
    {
        var decodedParams = JsonConvert.DeserializeObject<SendCIRelationEmailParams>(value);

        decodedParams.SubjectTranslations = new(avalaibleLangugaes);
        decodedParams.ContentsTranslations = new(avalaibleLangugaes);

        if (decodedParams.ContentsTranslationsDecoded != null)
        {
            decodedParams.ContentsTranslations = TranslationInlineVM.FromDto(decodedParams.ContentsTranslationsDecoded, avalaibleLangugaes);
            decodedParams.SubjectTranslations = TranslationInlineVM.FromDto(decodedParams.SubjectTranslationsDecoded, avalaibleLangugaes);
        }
        else
        {
            decodedParams.SubjectTranslations.SetAllTranslations(decodedParams.Subject);
            decodedParams.ContentsTranslations.SetAllTranslations(decodedParams.Contents);
        }

        return decodedParams;
    }

    /// <summary>
    /// HTML-decodes the contents and rebuilds both DTOs in place before serializing; both
    /// translation models must be non-null.
    /// </summary>
    public override string ToJson()
    {
        if (Contents != null)
        {
            Contents = HttpUtility.HtmlDecode(Contents);
        }

        foreach (var item in ContentsTranslations.Entries)
        {
            item.Text = HttpUtility.HtmlDecode(item.Text);
        }

        // Must follow the decoding loop so the DTO carries the decoded text.
        ContentsTranslationsDecoded = GetTranslationDto(ContentsTranslations);
        SubjectTranslationsDecoded = GetTranslationDto(SubjectTranslations);

        return base.ToJson();
    }

    public SendCIRelationEmailParams()
    {
    }

    public SendCIRelationEmailParams(List<LanguageCode> avalaibleLangugaes) : this()
    {
        SubjectTranslations = new(avalaibleLangugaes);
        ContentsTranslations = new(avalaibleLangugaes);
    }

    /// <summary>
    /// Placeholders here are loaded for CI relations rather than configuration items.
    /// </summary>
    public override void Translate(IStringLocalizer localizer, Pelbefen.Web.ApiClient.ApiContext apiContext)
    {
        RecipientsList = new EmailRecipientsVM(
            localizer: localizer,
            apiContext: apiContext,
            module: MHModule.CMDB,
            businessObject: null);

        PlaceHolderFields = new();
        PlaceHolderFields.InitializeAsync(
            localizer: localizer,
            apiContext: apiContext,
            module: MHModule.CMDB,
            businessObject: (int)BusinessObjectType.CIRelation,
            templateType: null);
    }

    /// <summary>
    /// Same as the helper in SendCIEmailParams: each call issues new Guids for the DTO and for each
    /// of its entries.
    /// </summary>
    private static TranslationDto GetTranslationDto(TranslationInlineVM translation)
    {
        return new TranslationDto
        {
            Id = Guid.NewGuid(),
            Key = translation.Key,
            Entries = translation.Entries.ConvertAll(x => new TranslationEntryDto
            {
                Id = Guid.NewGuid(),
                LanguageCode = x.LanguageCode,
                Text = x.Text
            })
        };
    }
}
#endregion
