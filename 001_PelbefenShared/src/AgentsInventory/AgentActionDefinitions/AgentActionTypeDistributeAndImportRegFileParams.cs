/*
 * Registry-file import parameters, holding only the required resource id of the file alongside the
 * base fields.
 */
using Pelbefen.Shared.AgentsInventory.AgentActionDefinitions.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.AgentsInventory.AgentActionDefinitions;

public class AgentActionTypeDistributeAndImportRegFileParams : BaseAgentActionDefinitionParams {
    public override AgentActionType ActionType => AgentActionType.DistributeAndImportRegFile;

    [Required]
    [Display(Name = "Regedit file")]
    public Guid? RegeditResourceId { get; set; }


}
