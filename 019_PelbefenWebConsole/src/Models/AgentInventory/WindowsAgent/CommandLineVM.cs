/*
 * Carries only the target agent's id for a command-line view.
 */
namespace Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent
{
    public class CommandLineVM
    {
        public Guid AgentId { get; set; }
    }
}
