/*
 * Batch-file action parameters: a required file resource id and an optional argument string.
 */
using Pelbefen.Shared.AgentsInventory.AgentActionDefinitions.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.AgentsInventory.AgentActionDefinitions;

public class AgentActionTypeDistributeAndExecuteBatchFileParams : BaseAgentActionDefinitionParams {
    public override AgentActionType ActionType => AgentActionType.DistributeAndExecuteBatchFile;

    /// <summary>
    /// The id is nullable so that Required can reject an unset value. A plain Guid would hold
    /// Guid.Empty and always pass.
    /// </summary>
    [Required]
    [Display(Name = "Bat file")]
    public Guid? BatResourceId { get; set; }

    [Display(Name = "Arguments")]
    public string Arguments { get; set; }

}
