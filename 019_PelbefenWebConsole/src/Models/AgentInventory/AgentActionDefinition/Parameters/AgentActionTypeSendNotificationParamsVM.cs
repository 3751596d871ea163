/*
 * Parameters for an action that sends a notification: a required text and its
 * AgentNotificationType. ToJson stores only these two, since the base fields are ignored. FromJson
 * copies them into this instance and returns it. If the stored JSON lacks NotificationType, the
 * enum's default value is used.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Parameters
{
    public class AgentActionTypeSendNotificationParamsVM : BaseAgentActionDefinitionParamsVM
    {
        public override AgentActionType ActionType => AgentActionType.SendNotification;

        [Display(Name = "Notification type")]
        public AgentNotificationType NotificationType { get; set; }

        [Display(Name = "Notification")]
        [Required(ErrorMessage = "Notification is required!")]
        public string Notification { get; set; }

        public override string ToJson()
        {
			return JsonConvert.SerializeObject(this);
        }

        public override BaseAgentActionDefinitionParamsVM FromJson(string value)
        {
            var d = JsonConvert.DeserializeObject<AgentActionTypeSendNotificationParamsVM>(value);

            NotificationType = d.NotificationType;
            Notification = d.Notification;

            return this;
        }
    }
}
