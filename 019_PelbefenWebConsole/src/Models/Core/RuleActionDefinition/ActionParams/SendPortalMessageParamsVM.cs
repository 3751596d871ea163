/*
 * Parameters of the rule action that sends a portal message: recipients, title, contents and
 * destinations, serialized to JSON with Newtonsoft. The recipients list and the placeholder fields
 * are JsonIgnore, so they stay out of the JSON; Translate builds them for the editing view. ToJson
 * decodes HTML in Contents before delegating to the base serializer.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.Common;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.ApiClient;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams
{
    public class SendPortalMessageParamsVM : BaseRuleActionParamsVM
    {
        [Display(Name = "Persons")]
        public List<Guid> PersonIds { get; set; }

        [Display(Name = "Contents")]
        [Required(ErrorMessage = "Contents are required!")]
        [MaxLength(512, ErrorMessage = "Contents shouldn't have more than 512 characters!")]
        public string Contents { get; set; }

        [Display(Name = "To")]
        [MaxLength(4000, ErrorMessage = "Recipients shouldn't have more than 4000 characters!")]

        public string To { get; set; }

        [Display(Name = "Title")]
        [Required(ErrorMessage = "Title are required!")]
        [MaxLength(1024, ErrorMessage = "Subject shouldn't have more than 1024 characters!")]
        public string Title { get; set; }

        [Display(Name = "Destination")]
        [Required(ErrorMessage = "Destination is required!")]
        public List<int> Destinations { get; set; }


        [JsonIgnore]
        public PortalRecipientsVM RecipientsList { get; set; }

        [JsonIgnore]
        public PlaceholderFieldsVM PlaceHolderFields { get; set; }

        /// <summary>
        /// Identifies this parameter type by casting the SendPortalMessage member of
        /// RuleActionTypeEnum to int.
        /// </summary>
        public override int ActionType => (int)RuleActionTypeEnum.SendPortalMessage;

        public override BaseRuleActionParamsVM FromJson(string value)
        {

            // Returns a new object and leaves this instance unchanged.
            return JsonConvert.DeserializeObject<SendPortalMessageParamsVM>(value);
        }

        public override string ToJson()
        {
            // Writes the decoded text back into Contents, so the object itself changes; for
            // example, &lt;b&gt; becomes <b> both in the property and in the JSON.
            Contents = HttpUtility.HtmlDecode(Contents);
            return base.ToJson();
        }

        public SendPortalMessageParamsVM() { }

        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            // Builds the recipient choices from the localizer and starts filling placeholder
            // fields for the HelpDesk module.
            RecipientsList = new PortalRecipientsVM(localizer);
            PlaceHolderFields =  new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer,apiContext,MHModule.HelpDesk, null, null);
        }
    }
}
