/*
 * Defines a workflow stage entity that adds only an integer ordering index to BaseModel.
 */
namespace Pelbefen.Domain.Entities.HelpDesk.Workflows
{
    using Domain.Entities.HelpDesk;
    using Domain.Entities.Common;

    public class WorkflowStage : BaseModel
    {
        public int OrderIndex { get; set; }
    }
}
