/*
 * Holds the parameters for closing a Windows process: a required process name and a flag for child
 * processes. It turns them into JSON text and fills itself back from that text.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Common;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Parameters
{
    public class AgentActionTypeCloseWindowsProcessParamsVM : BaseAgentActionDefinitionParamsVM
    {
        public override AgentActionType ActionType => AgentActionType.CloseWindowsProcess;
        [Required(ErrorMessage = "Process name is required!")]
        [Display(Name = "Process name")]
        public string ProcessName { get; set; }
        [Display(Name = "Child processes")]
        public bool ChildProcessess { get; set; }
        /// <summary>
        /// Newtonsoft writes every public readable property, so the computed ActionType is included
        /// alongside the two fields.
        /// </summary>
        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
        /// <summary>
        /// Reads into a separate instance and copies both fields onto this one, then returns this.
        /// If the text is the JSON literal null, source is null and the first copy throws
        /// NullReferenceException.
        /// </summary>
        public override BaseAgentActionDefinitionParamsVM FromJson(string value)
        {
            var source = JsonConvert.DeserializeObject<AgentActionTypeCloseWindowsProcessParamsVM>(value);
            ProcessName = source.ProcessName;
            ChildProcessess = source.ChildProcessess;
            return this;
        }
    }
}
