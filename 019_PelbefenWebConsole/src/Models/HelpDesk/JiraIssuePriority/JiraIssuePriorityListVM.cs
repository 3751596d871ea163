/*
 * List row for an issue priority: an optional key, a name and a Jira identifier.
 */
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.JiraIssuePriority
{
    public class JiraIssuePriorityListVM
    {
        public Guid? Id { get; set; }
        public string Name { set; get; }
        public string JiraId { get; set; }
    }
}
