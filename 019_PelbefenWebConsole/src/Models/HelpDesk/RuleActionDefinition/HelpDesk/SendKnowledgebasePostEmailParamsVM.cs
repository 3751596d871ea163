/*
 * Holds the settings for a rule action that e-mails a knowledge base post: recipients, subject,
 * HTML contents and a grouping flag. The recipient picker and placeholder list are JSON-ignored
 * helpers. Translate builds them for the help desk module and the knowledge base post business
 * object. ToJson decodes HTML entities in the contents before the base class serializes them.
 */
using Pelbefen.Shared;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class SendKnowledgebasePostEmailParamsVM : BaseRuleActionParamsVM
{
    /// <summary>
    /// MaxLength counts characters of the whole recipient string, so all addresses together share
    /// the 4000 limit.
    /// </summary>
    [Display(Name = "To")]
    [Required(ErrorMessage = "Recipients are required!")]
    [MaxLength(4000, ErrorMessage = "Recipients shouldn't have more than 4000 characters!")]
    public string? To { get; set; }
    [Display(Name = "Subject")]
    [MaxLength(1024, ErrorMessage = "Subject shouldn't have more than 1024 characters!")]
    public string? Subject { get; set; }
    [Display(Name = "Contents")]
    [Required(ErrorMessage = "Contents are required!")]
    public string? Contents { get; set; }
    [Display(Name = "Group e-mails for recipient")]
    public bool IsGrouped { get; set; } = false;
    [JsonIgnore]
    public EmailRecipientsVM? RecipientsList { get; set; }
    [JsonIgnore]
    public PlaceholderFieldsVM? PlaceHolderFields { get; set; }

    public override int ActionType => (int)RuleActionTypeEnum.SendKnowledgeBasePostEmail;

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return JsonConvert.DeserializeObject<SendKnowledgebasePostEmailParamsVM>(value);
    }

    public override string ToJson()
    {
        // Decoding writes back to the property, so "&lt;p&gt;" in Contents becomes "<p>" both in
        // the JSON and on this object afterwards.
        this.Contents = HttpUtility.HtmlDecode(Contents);
        return base.ToJson();
    }

    public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
    {
        this.RecipientsList = new EmailRecipientsVM(localizer, apiContext, MHModule.HelpDesk, (int)Pelbefen.Shared.Common.BusinessObjectType.KnowledgeBasePost);
        this.PlaceHolderFields = new PlaceholderFieldsVM();
        this.PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk, (int)Pelbefen.Shared.Common.BusinessObjectType.KnowledgeBasePost);
    }
}
