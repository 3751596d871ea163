/*
 * Copies a remote-operation DTO into a view model holding the operation type, its icon and the ids
 * of the agent it targets.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory;

namespace Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent
{
    public class RemoteOperationVM
    {
        /// <summary>
        /// This is the only constructor, so a non-null DTO is required. Either target id may arrive
        /// as null.
        /// </summary>
        public RemoteOperationVM(RemoteOperationDto dto)
        {
            OperationType = dto.OperationType;
            AgentId = dto.AgentId;
            ITMAgentId = dto.ITMAgentId;
            Icon = dto.Icon;
        }
        public RemoteOperationType OperationType { get; set; }
        public Guid? AgentId { get; set; }
        public int? ITMAgentId { get; set; }
        public string Icon { get; set; }
    }
}
