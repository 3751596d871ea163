/*
 * Converts agent task node DTOs into diagram node view models, carrying position, enabled state,
 * timeout and the action code, and decides each node's type from whether it references an action
 * definition.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath
{
    public class AgentTaskDiagramNodeVM : DiagramNodeVM
    {
        public Guid? AgentTaskPathId { get; set; }
        public AgentTaskPathNodeType NodeType { get; set; }
        public int? AgentActionDefinitionCode { get; set; }
        public double? x { get; set; }
        public double? y { get; set; }

        public bool CanEdit { get; set; } = true;
        public bool CanSelect { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool ContinueOnRrror { get; set; }
        public int Timeout { get; set; }

        public static AgentTaskDiagramNodeVM FromDto(AgentTaskNodeDto dto)
        {
            return new AgentTaskDiagramNodeVM
            {
                Id = dto.Id.ToString(),
                Name = dto.Name ?? "-",
                NodeType = GetNodeType(dto),
                AgentTaskPathId = dto.AgentTaskPathId,
                x = dto.X,
                y = dto.Y,
                AgentActionDefinitionCode = (int?)dto.AgentActionDefinition?.ActionCode,
                Enabled = dto.Enabled,
                ContinueOnRrror = dto.ContinueOnError,
                Timeout = dto.Timeout
            };
        }

        /// <summary>
        /// A node is Stage only when it has an action definition id; a null DTO and every other
        /// node map to Start, so this never returns Condition.
        /// </summary>
        public static AgentTaskPathNodeType GetNodeType(AgentTaskNodeDto dto)
        {
            if (dto is null)
                return AgentTaskPathNodeType.Start;
            if (dto.AgentActionDefinitionId != null)
                return AgentTaskPathNodeType.Stage;
            return AgentTaskPathNodeType.Start;
        }
    }
}
