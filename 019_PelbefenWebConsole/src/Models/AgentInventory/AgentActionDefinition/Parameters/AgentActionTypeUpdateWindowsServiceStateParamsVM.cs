/*
 * Parameters for an action that applies an AgentServiceOperationType operation to the Windows
 * service named by the required ServiceName. ToJson writes just these two properties, since the
 * base fields are JsonIgnore'd. FromJson copies them into this instance and returns it, leaving
 * Name, Description and Id unchanged. An Operation absent from the JSON gives the enum default.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Parameters
{
    public class AgentActionTypeUpdateWindowsServiceStateParamsVM : BaseAgentActionDefinitionParamsVM
    {
        public override AgentActionType ActionType => AgentActionType.UpdateWindowsServiceState;

        [Display(Name = "Service name")]
        [Required(ErrorMessage = "Service name is required!")]
        public string ServiceName { get; set; }

        [Display(Name = "Operation")]
        public AgentServiceOperationType Operation { get; set; }

        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        public override BaseAgentActionDefinitionParamsVM FromJson(string value)
        {
            var d = JsonConvert.DeserializeObject<AgentActionTypeUpdateWindowsServiceStateParamsVM>(value);

            ServiceName = d.ServiceName;
            Operation = d.Operation;

            return this;
        }
    }
}
