/*
 * Entity Framework entity that binds a workflow step to one required form definition, with
 * optional parameters text.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Workflow
{
    public class WorkflowFormEF : HorizonEntityBase
    {
        [ForeignKey(nameof(FormDefinition))]
        public Guid FormDefinitionId { get; set; }
        public FormDefinitionEF FormDefinition { get; set; }
        public string? Parameters { get; set; }
    }
}
