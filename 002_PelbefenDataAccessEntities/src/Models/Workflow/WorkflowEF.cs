/*
 * Entity Framework entity for a workflow with a name, description, active flag, parameters and
 * layout text. It owns its conditions and nodes through nullable collections. It meets IRemoveable
 * with a Removed flag rather than a date.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models.Workflow
{
    public class WorkflowEF : HorizonEntityBase, IRemoveable
    {
        public string? Name { get; set; }
        public bool IsActive { get; set; }
        public bool Removed { get; set; }
        public string? Description { get; set; }
        public bool IsIssueServiceByWorkflowStageActions { get; set; }
        public string? Parameters { get; set; }
        public ICollection<WorkflowConditionEF>? WorkflowConditions { get; set; }
        public ICollection<WorkflowNodeEF>? WorkflowNodes { get; set; }
        public string? Layout { get; set; }
    }
}
