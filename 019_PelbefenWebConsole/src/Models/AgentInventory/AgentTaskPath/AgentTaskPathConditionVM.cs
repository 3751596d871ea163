/*
 * Empty type that serves as the item type for the connection condition filter.
 */
namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath
{
    public class AgentTaskPathConditionVM
    {
        public AgentTaskPathConditionVM()
        {
        }
    }
}
