/*
 * Carries only the target agent's id for a file browser view.
 */
namespace Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent
{
    public class FileBrowserVM
    {
        public Guid AgentId { get; set; }
    }
}
