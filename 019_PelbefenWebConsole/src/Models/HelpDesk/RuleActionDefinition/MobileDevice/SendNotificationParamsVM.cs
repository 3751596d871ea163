/*
 * Holds the title, message and optional post date of a mobile notification action. It is validated
 * on the form and restored from JSON by FromJson.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.MobileDevice
{
    public class SendNotificationParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Required on a string rejects null, empty and whitespace-only input by default.
        /// </summary>
        [Display(Name="Title")]
        [Required(ErrorMessage="Title is required!")]
        public string Title { get; set; }
        [Display(Name = "Message")]
        [Required(ErrorMessage = "Message is required!")]
        public string Message { get; set; }
        /// <summary>
        /// Has no validation attribute, so null is allowed and is stored as a JSON null.
        /// </summary>
        public DateTime? PostDate { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.MDSendNotification;
            }
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SendNotificationParamsVM>(value);
        }
    }
}
