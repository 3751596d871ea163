/*
 * Parameters of the rule action that sends an SMS, serialized to JSON with Newtonsoft. They cover
 * phone numbers, contents, notification method, sender number, credentials and a modem number.
 * IsEdit, the recipients list and the placeholder fields are JsonIgnore; Translate fills the
 * latter two for the editing view. ToJson HTML-decodes Contents in place before delegating to the
 * base serializer, and FromJson parses a new instance.
 */
using Newtonsoft.Json;
using Pelbefen.Shared.Common;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams
{
    public class SendSMSParamsVM : BaseRuleActionParamsVM
    {
        [JsonIgnore]
        public bool IsEdit { get; set; }

        /// <summary>
        /// MaxLength on a string limits its length, so the whole list of numbers is capped at 4000
        /// characters.
        /// </summary>
        [Display(Name = "Phone numbers")]
        [Required(ErrorMessage = "Phone numbers are required!")]
        [MaxLength(4000, ErrorMessage = "Phone numbers shouldn't have more than 4000 characters!")]
        public string PhoneNumbers { get; set; }

        [Display(Name = "Contents")]
        [Required(ErrorMessage = "Contents are required!")]
        [MaxLength(512, ErrorMessage = "Contents shouldn't have more than 512 characters!")]

        public string Contents { get; set; }

        [Display(Name = "Notification method")]
        public int NotificationMethod { get; set; }

        [Display(Name = "Sender number")]
        public string SenderNumber { get; set; }

        [Display(Name = "User")]
        public string AuthorizationUser { get; set; }


        /// <summary>
        /// DataType.Password is only a rendering hint for the view.
        /// </summary>
        [Display(Name = "Password")]
        [DataType(DataType.Password)]
        public string AuthorizationPassword { get; set; }


        [Display(Name = "Modem number")]
        public int ModemNo { get; set; }

        [JsonIgnore]
        public SMSRecipientsVM RecipientsList { get; set; }

        [JsonIgnore]
        public PlaceholderFieldsVM PlaceHolderFields { get; set; }

        public override int ActionType => (int)RuleActionTypeEnum.SendSMS;

        public override BaseRuleActionParamsVM FromJson(string value)
        {

            return JsonConvert.DeserializeObject<SendSMSParamsVM>(value);
        }

        public override string ToJson()
        {
            // Decodes Contents in place, as the portal message action does; for example, &amp;
            // becomes & before serialization.
            Contents = HttpUtility.HtmlDecode(Contents);
            return base.ToJson();
        }

        public SendSMSParamsVM() { }

        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            // Uses the SMS-specific recipient model; placeholders come from the HelpDesk module,
            // as they do for portal messages.
            RecipientsList = new SMSRecipientsVM(localizer);
            PlaceHolderFields = new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk, null, null);
        }
    }
}
