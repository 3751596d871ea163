/*
 * Describes a connection between two diagram nodes of an agent task path, adding to the base
 * connection flags for running on a true or false result, a condition string and a connection id.
 */
using Pelbefen.Web.Console.Models.Common;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath
{
    public class AgentTaskDiagramConnectionVM : DiagramConnectionVM
    {
        public AgentTaskDiagramConnectionVM() { }
        public AgentTaskDiagramConnectionVM(Guid fromId, Guid toId, string name) : base(fromId, toId, name)
        {
        }

        public bool OnTrue { get; set; }
        public bool OnFalse { get; set; }
        public string Condition { get; set; }
        public Guid ConnectionId { get; set; }
    }
}
