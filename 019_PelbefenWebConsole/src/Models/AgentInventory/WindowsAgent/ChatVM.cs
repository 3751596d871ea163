/*
 * Pairs a target agent with a conversation id that is freshly random for each new instance.
 */
using Pelbefen.Web.DTO.AgentsInventory;

namespace Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent
{
    public class ChatVM
    {
        public Guid AgentId { get; set; }
        public Guid ConversationId { get; set; } = Guid.NewGuid();
    }
}
