/*
 * Holds the parameters for mailing a register report. Recipients, subject, contents, time range,
 * report type and optional organizational structures are checked by data annotations and stored as
 * JSON. The recipient picker and placeholder list are view-only and ignored by JSON. After
 * FromJson both are null until Translate builds them for the HelpDesk module, so it has to precede
 * rendering. ToJson HTML-decodes Contents before the base serializer runs.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class ELRENOSendSecurityIncidentRegisterParamsVM : BaseRuleActionParamsVM
    {
        [Display(Name = "To")]
        [Required(ErrorMessage = "Recipients are required!")]
        [MaxLength(4000, ErrorMessage = "Recipients shouldn't have more than 4000 characters!")]
        public string? To { get; set; }

        [Display(Name = "Subject")] [MaxLength(1024, ErrorMessage = "Subject shouldn't have more than 1024 characters!")] public string? Subject { get; set; }

        [Display(Name = "Contents")]
        [Required(ErrorMessage = "Contents are required!")]
        public string? Contents { get; set; }

        /// <summary>
        /// Nullable so a missing time range is null and fails Required; a non-nullable int would
        /// default to 0 and pass, and ReportType works the same way.
        /// </summary>
        [Display(Name = "Time range")]
        [Required(ErrorMessage = "Time range is required!")]
        public int? TimeRange { get; set; }
        [Display(Name = "Report type")]
        [Required(ErrorMessage = "Report type is required!")]
        public int? ReportType { get; set; }

        /// <summary>
        /// Has no Required attribute, so null or an empty list passes validation.
        /// </summary>
        [Display(Name = "Organizational structures")]
        public List<Guid>? OUIds { get; set; }

        [Display(Name = "Prefer single mail with multiple recipients")]
        public bool PreferSingleMailWithMultipleRecipients { get; set; }

        [JsonIgnore]
        public EmailRecipientsVM? RecipientsList { get; set; }

        [JsonIgnore]
        public PlaceholderFieldsVM? PlaceHolderFields { get; set; }

        public override int ActionType => 112;

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ELRENOSendSecurityIncidentRegisterParamsVM>(value)!;
        }

        /// <summary>
        /// Rewrites Contents in place, so "&amp;amp;" turns into "&amp;" in both the object and the
        /// JSON; calling ToJson again decodes the already decoded text once more.
        /// </summary>
        public override string ToJson()
        {
            this.Contents = HttpUtility.HtmlDecode(this.Contents);
            return base.ToJson();
        }

        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            RecipientsList = new EmailRecipientsVM(localizer, apiContext, Pelbefen.Shared.Common.MHModule.HelpDesk);
            PlaceHolderFields = new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer, apiContext, Pelbefen.Shared.Common.MHModule.HelpDesk);
        }
    }
}
