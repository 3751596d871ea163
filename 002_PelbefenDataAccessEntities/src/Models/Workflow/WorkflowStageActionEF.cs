using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models.Workflow
{
    public class WorkflowStageActionEF : HorizonEntityBase
    {
        /// <summary>
        /// Defaults to 0 and is not checked for uniqueness here, so stages can tie in order.
        /// </summary>
        public int OrderIndex { get; set; }

        public bool IsAutomatic { get; set; }

        public bool OnlyForAgent { get; set; }

        /// <summary>
        /// Allow single parameter setting of action behavior (per individual stage in [workflowConfig])
        /// </summary>
        public string? Parameters { get; set; }
    }
}
