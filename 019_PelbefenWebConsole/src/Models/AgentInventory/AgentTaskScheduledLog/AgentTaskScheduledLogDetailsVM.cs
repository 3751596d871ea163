/*
 * Pairs a parent scheduled log with the grid of its action logs for a details view.
 */
namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskScheduledLog
{
    public class AgentTaskScheduledLogDetailsVM
    {
        public AgentTaskScheduledLogVM ParentLog { get; set; }
        public AgentTaskScheduledActionLogGridVM Grid { get; set; }

        public AgentTaskScheduledLogDetailsVM()
        {
        }
    }
}
