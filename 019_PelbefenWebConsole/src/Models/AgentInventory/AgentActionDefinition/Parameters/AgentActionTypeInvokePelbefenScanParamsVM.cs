/*
 * Parameters for an action that runs a scan, with two independent switches for software and
 * hardware-software scanning. ToJson stores just the two flags; FromJson copies them into this
 * instance and returns it, keeping the base fields. A flag absent from the JSON reads as false.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Parameters
{
    public class AgentActionTypeInvokePelbefenScanParamsVM : BaseAgentActionDefinitionParamsVM
    {
        public override AgentActionType ActionType => AgentActionType.InvokePelbefenScan;

        [Display(Name = "Software scan")]
        public bool SoftwareScan { get; set; }

        [Display(Name = "Hardware software scan")]
        public bool HardwareSoftwareScan { get; set; }

        public override string ToJson()
        {
			return JsonConvert.SerializeObject(this);
        }

        public override BaseAgentActionDefinitionParamsVM FromJson(string value)
        {
            var d = JsonConvert.DeserializeObject<AgentActionTypeInvokePelbefenScanParamsVM>(value);

            SoftwareScan = d.SoftwareScan;
            HardwareSoftwareScan = d.HardwareSoftwareScan;

            return this;
        }
    }
}
