/*
 * Holds the settings of the rule action that e-mails about documents: recipients, subject, HTML
 * contents and grouping flags. The recipient and placeholder helpers are JsonIgnore and are filled
 * by Translate for the DocumentManagement module. ToJson decodes HTML entities in Contents before
 * the base serializer writes it.
 */
using AutoMapper;

using Microsoft.AspNetCore.Components.Forms;

using Newtonsoft.Json;

using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

using System.ComponentModel.DataAnnotations;
using System.Web;

using SharedKernel = Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.DocumentManagement
{
    public class SendDocumentEmailParamsVM : BaseRuleActionParamsVM
    {

        /// <summary>
        /// All recipients share one string limited to 4000 characters.
        /// </summary>
        [Display(Name = "To")]
        [Required(ErrorMessage = "Recipients are required!")]
        [MaxLength(4000, ErrorMessage = "Recipients shouldn't have more than 4000 characters!")]
        public string To { get; set; }

        [Display(Name = "Subject")]
        [MaxLength(1024, ErrorMessage = "Subject shouldn't have more than 1024 characters!")]
        public string Subject { get; set; }

        [Display(Name = "Contents")]
        [Required(ErrorMessage = "Contents are required!")]
        public string Contents { get; set; }

        /// <summary>
        /// Plain flags with no validation; both default to false.
        /// </summary>
        [Display(Name = "Group e-mails")]
        public bool IsGrouped { get; set; }

        [Display(Name = "Prefer single mail with multiple recipients")]
        public bool PreferSingleMailWithMultipleRecipients { get; set; }

        [JsonIgnore]
        public EmailRecipientsVM RecipientsList { get; set; }


        [JsonIgnore]
        public PlaceholderFieldsVM PlaceHolderFields { get; set; }


        public override int ActionType { get { return 34; } }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SendDocumentEmailParamsVM>(value);
        }
        public override string ToJson()
        {
            // Overwrites Contents on the object itself, so the decoded text stays in memory after
            // saving, e.g. "&amp;" turns into "&".
            this.Contents = HttpUtility.HtmlDecode(this.Contents);
            return base.ToJson();
        }

        public override void Translate(Microsoft.Extensions.Localization.IStringLocalizer localizer, ApiContext apiContext)
        {
            // Unlike the asset variant, no attachment list is built, because this class has no
            // attachment setting.
            RecipientsList = new EmailRecipientsVM(localizer, apiContext, SharedKernel.MHModule.DocumentManagement);
            PlaceHolderFields = new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer, apiContext, SharedKernel.MHModule.DocumentManagement);
        }
    }
}
