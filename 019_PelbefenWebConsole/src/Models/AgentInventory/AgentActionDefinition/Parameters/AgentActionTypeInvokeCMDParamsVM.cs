/*
 * Parameters for an action that runs one required command string. FromJson copies only Command
 * from the JSON into this instance and returns it, so Name, Description and Id set on it are kept.
 * ToJson writes Command alone because the base fields are ignored.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Parameters
{
    public class AgentActionTypeInvokeCMDParamsVM : BaseAgentActionDefinitionParamsVM
    {
        public override AgentActionType ActionType => AgentActionType.InvokeCMD;

        [Display(Name = "Command")]
        [Required(ErrorMessage = "Command is required!")]
        public string Command { get; set; }

        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        public override BaseAgentActionDefinitionParamsVM FromJson(string value)
        {
            var d = JsonConvert.DeserializeObject<AgentActionTypeInvokeCMDParamsVM>(value);

            Command = d.Command;

            return this;
        }
    }
}
