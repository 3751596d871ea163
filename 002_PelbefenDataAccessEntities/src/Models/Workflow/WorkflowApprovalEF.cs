/*
 * Entity Framework entity for a workflow approval step that carries only a free-text parameters
 * string.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Workflow
{
    public class WorkflowApprovalEF : HorizonEntityBase
    {
        public string? Parameters { get; set; }
    }
}
