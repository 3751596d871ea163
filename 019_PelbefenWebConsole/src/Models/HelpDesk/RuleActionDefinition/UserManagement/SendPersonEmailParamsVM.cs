/*
 * Configures the action that sends an e-mail to people. It holds recipients, subject, HTML
 * contents and a grouping flag. Translate builds the recipient and placeholder helpers, which are
 * JsonIgnore and so never stored. ToJson decodes HTML entities in Contents before calling the base
 * serializer.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Newtonsoft.Json;
using Microsoft.Extensions.Localization;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.UserManagement
{
    public class SendPersonEmailParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Required and capped at 4000 characters. A 4001-character list fails, and an empty one
        /// fails Required.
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
        /// A bool, so it defaults to false and needs no Required.
        /// </summary>
        [Display(Name = "Group e-mails")]
        public bool IsGrouped { get; set; }
        /// <summary>
        /// Set by Translate and excluded from JSON, so a loaded instance has it null until
        /// Translate runs.
        /// </summary>
        [JsonIgnore]
        public EmailRecipientsVM RecipientsList { get; set; }
        [JsonIgnore]
        public PlaceholderFieldsVM PlaceHolderFields { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.SendPersonEmail;
            }
        }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SendPersonEmailParamsVM>(value);
        }

        /// <summary>
        /// Decodes Contents in place before serializing, so the object itself changes. For example,
        /// "&amp;lt;b&amp;gt;" is stored and kept as "&lt;b&gt;". Each call decodes again.
        /// </summary>
        public override string ToJson()
        {
            Contents = HttpUtility.HtmlDecode(Contents);
            return base.ToJson();
        }

        /// <summary>
        /// Builds both helpers for the help-desk module, passing null as their remaining arguments.
        /// InitializeAsync is called right after PlaceHolderFields is created.
        /// </summary>
        public override void Translate(IStringLocalizer? localizer, ApiContext apiContext)
        {
            RecipientsList = new EmailRecipientsVM(localizer, apiContext, MHModule.HelpDesk, null);
            PlaceHolderFields = new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk, null, null);
        }
    }
}
