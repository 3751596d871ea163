/*
 * Groups stage elements under one element id and name. Items starts as an empty list, and the
 * user-group id is optional.
 */
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowStageActionGroupVM
    {
        public Guid ElementId { get; set; }
        public string ElementName { get; set; }
        public List<WorkflowStageElementVM> Items { get; set; } = new();
        public Guid? ElementIsUserGroupWithId { get; set; }
    }
}
