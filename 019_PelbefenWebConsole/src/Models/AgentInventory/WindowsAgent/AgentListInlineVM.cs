/*
 * Holds the four identifying fields of an agent for list display and copies them unchanged from
 * the matching DTO.
 */
using Pelbefen.Web.DTO.AgentsInventory;

namespace Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent
{
    public class AgentListInlineVM
    {
        public Guid Id { get; set; }
        public string NetworkName { get; set; }
        public string LastIP { get; set; }
        public string Name { get; set; }

        public AgentListInlineVM()
        { }

        /// <summary>
        /// A null dto throws NullReferenceException here, because each field is read directly.
        /// </summary>
        public AgentListInlineVM(AgentListInlineDto dto)
        {
            Id = dto.Id;
            NetworkName = dto.NetworkName;
            LastIP = dto.LastIP;
            Name = dto.Name;
        }
    }
}
