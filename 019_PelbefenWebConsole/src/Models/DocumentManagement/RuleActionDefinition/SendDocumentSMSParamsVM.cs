/*
 * Holds the parameters of a rule action that sends document SMS messages. They are validated by
 * data annotations on the form and stored as JSON through ToJson and FromJson. Properties marked
 * JsonIgnore exist only for the form and are left out of that JSON; these include the recipient
 * list and placeholder fields that Translate creates.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.DocumentManagement.RuleActionDefinition
{
    public class SendDocumentSMSParamsVM : BaseRuleActionParamsVM
    {
        [JsonIgnore]
        public bool IsEdit { get; set; }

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

        [Display(Name = "User")]
        public string AuthorizationUser { get; set; }

        /// <summary>
        /// Rendered as a password input, but still serialized with the other parameters.
        /// </summary>
        [Display(Name = "Password")]
        [DataType(DataType.Password)]
        public string AuthorizationPassword { get; set; }

        [JsonIgnore]
        public SMSRecipientsVM RecipientsList { get; set; }

        [JsonIgnore]
        public PlaceholderFieldsVM PlaceHolderFields { get; set; }

        #region Base properties

        //Hardcode
        public override int ActionType => 86;
        #endregion

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            // Returns a new instance built from the JSON instead of filling this one.
            return JsonConvert.DeserializeObject<SendDocumentSMSParamsVM>(value);
        }

        public override string ToJson()
        {
            // Decoding writes back to Contents before the base serializes it, so an encoded value
            // such as "&lt;b&gt;" is stored as "<b>".
            Contents = System.Web.HttpUtility.HtmlDecode(Contents);
            return base.ToJson();
        }

        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            RecipientsList = new SMSRecipientsVM();
            PlaceHolderFields = new PlaceholderFieldsVM();
            // Placeholders are set up for the DocumentManagement module.
            PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.DocumentManagement);
        }
    }
}
