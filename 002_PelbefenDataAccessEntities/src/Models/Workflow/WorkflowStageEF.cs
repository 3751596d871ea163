/*
 * Entity Framework entity for a workflow stage that holds only its order index.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models.Workflow
{
    public class WorkflowStageEF : HorizonEntityBase
    {
        public int OrderIndex { get; set; }
    }
}
