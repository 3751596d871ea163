/*
 * Entity Framework entity for a workflow condition with an integer kind and type, a textual
 * operator and a right operand value. The left operand can be a literal value, a reference to an
 * attribute definition, or both, since each is nullable. It can belong to a workflow, whose
 * condition collection lists it.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Workflow
{
    public class WorkflowConditionEF : HorizonEntityBase
    {
        public string? Name { get; set; }
        public int ConditionKind { get; set; }
        public int ConditionType { get; set; }
        public string? Operator { get; set; }
        public string? LeftOperandValue { get; set; }
        public string? RightOperandValue { get; set; }

        [ForeignKey(nameof(LeftOperandAttribute))]
        public Guid? LeftOperandAttributeId { get; set; }
        public AttributeDefinitionEF? LeftOperandAttribute { get; set; }

        [ForeignKey(nameof(Workflow))]
        public Guid? WorkflowId { get; set; }
        public WorkflowEF? Workflow { get; set; }
        /// <summary>
        /// These plain booleans default to false, so a new condition has no expected result pending
        /// and no periodic check until they are set.
        /// </summary>
        public bool PendingForExpectedResult { get; set; }
        public bool ExpectedResult { get; set; }
        public bool PeriodicCheckEnabled { get; set; }
    }
}
