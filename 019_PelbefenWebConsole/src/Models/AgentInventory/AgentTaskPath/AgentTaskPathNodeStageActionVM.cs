/*
 * Stage node model that binds an agent action definition and turns the node's form values into
 * create and update action commands.
 */
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath
{
    public class AgentTaskPathNodeStageActionVM : AgentTaskPathNodeVM
    {
        [Display(Name = "Agent action")]
        public Guid AgentActionDefinitionId { get; set; }

        /// <summary>
        /// Example: RunOnTrue true gives RunOnTrue true and RunOnFalse false; false gives false and
        /// true; null gives false for both.
        /// </summary>
        public override CreateAgentTaskPathActionCommand GetCreateCommand()
        {
            return new CreateAgentTaskPathActionCommand()
            {
                RunOnTrue = RunOnTrue ?? false,
                RunOnFalse = RunOnTrue == false,
                AgentTaskPathId = AgentTaskPathId,
                ParentNodeId = ParentNodeId,
                X = X,
                Y = Y,
                AgentActionDefinitionId = AgentActionDefinitionId,
                Name = Name,
                Condition = Condition
            };
        }
        /// <summary>
        /// The update carries only the id, name and action definition; position, condition and run
        /// flags are not sent.
        /// </summary>
        public override UpdateAgentTaskPathActionCommand GetUpdateCommand()
        {
            return new UpdateAgentTaskPathActionCommand()
            {
                Id = Id,
                Name = Name,
                AgentActionDefinitionId = AgentActionDefinitionId
            };
        }

        protected override void AssignFrom(AgentTaskNodeDto dto)
        {
            // The DTO must have an action definition id, which holds for DTOs that GetNodeType
            // classes as Stage; otherwise Value throws.
            this.AgentActionDefinitionId = dto.AgentActionDefinitionId!.Value;
            base.AssignFrom(dto);
        }
    }
}
