/*
 * Holds the settings of the rule action that e-mails about assets: recipients, subject, HTML
 * contents and the attachment choice. Stored fields go to JSON. The attachment select list,
 * recipient list and placeholder fields are JsonIgnore and exist only after Translate runs, so a
 * form needs Translate before it shows them.
 */
using AutoMapper;

using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Mvc.Rendering;

using Newtonsoft.Json;

using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

using SharedKernel = Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssetManagement
{
    public class SendAssetEmailParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// One string for all recipients, capped at 4000 characters in total rather than per
        /// address.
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

        [Display(Name = "Attachments")]
        public AssetAttachmentType IncludeAttachments { get; set; }

        [Display(Name = "Group e-mails for used by or managed by")]
        public bool IsGrouped { get; set; }

        [Display(Name = "Prefer single mail with multiple recipients")]
        public bool PreferSingleMailWithMultipleRecipients { get; set; }

        [Display(Name = "Report definition")]
        public Guid? ReportDefinitionId { get; set; }

        /// <summary>
        /// Set only inside Translate because of the private setter. It stays null until Translate
        /// runs.
        /// </summary>
        [JsonIgnore]
        public SelectList AvalaibleAttachmentTypes { get; private set; }

        [JsonIgnore]
        public EmailRecipientsVM RecipientsList { get; set; }


        [JsonIgnore]
        public PlaceholderFieldsVM PlaceHolderFields { get; set; }


        public override int ActionType { get { return 33; } }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SendAssetEmailParamsVM>(value);
        }
        public override string ToJson()
        {
            // Decodes in place, so the object itself changes too: for example, "&lt;p&gt;" becomes
            // "<p>" both in Contents and in the written JSON.
            this.Contents = HttpUtility.HtmlDecode(this.Contents);
            return base.ToJson();
        }

        public override void Translate(Microsoft.Extensions.Localization.IStringLocalizer localizer, ApiContext apiContext)
        {
            // Each item's value is the enum member's integer as text, so the "Value"/"Text" list
            // binds back to IncludeAttachments by number. Labels fall back to English text when
            // the localizer is null; the "---" entry is never translated.
            AvalaibleAttachmentTypes = new SelectList(new SelectListItem[]
                {
                    new SelectListItem("---", ((int)AssetAttachmentType.None).ToString()),
                    new SelectListItem(localizer != null ? localizer["Asset attachments"].Value : "Asset attachments", ((int)AssetAttachmentType.AssetAttachments).ToString()),
                    new SelectListItem(localizer != null ? localizer["Last generated assets protocol"].Value : "Last generated assets protocol", ((int)AssetAttachmentType.LastGeneratedProtocol).ToString()),
                    new SelectListItem(localizer != null ? localizer["Report definition"].Value : "Report definition", ((int)AssetAttachmentType.ReportDefinition).ToString()),
                }, "Value", "Text");

            // Built for the AssetManagement module; each call replaces any earlier recipient list.
            RecipientsList = new EmailRecipientsVM(localizer, apiContext, SharedKernel.MHModule.AssetManagement);
            PlaceHolderFields = new PlaceholderFieldsVM();
            // A fresh PlaceholderFieldsVM is created each time, so calling Translate again
            // discards the previous placeholder data.
            PlaceHolderFields.InitializeAsync(localizer, apiContext, SharedKernel.MHModule.AssetManagement);
        }
    }
}
