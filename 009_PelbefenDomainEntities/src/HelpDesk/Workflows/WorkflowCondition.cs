namespace Pelbefen.Domain.Entities.HelpDesk.Workflows
{
    using Domain.Entities.CMDB.Attributes;
    using Domain.Entities.Common;
    using System;

    public class WorkflowCondition : BaseModel
    {
        /// <summary>
        /// Gets or sets the display name of this workflow condition.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the kind of condition (field-based or function-based).
        /// </summary>
        public int ConditionKind { get; set; }
        /// <summary>
        /// Gets or sets the value indicating the type of workflow condition.
        /// </summary>
        public int ConditionType { get; set; }
        /// <summary>
        /// Gets or sets the comparison operator used to evaluate the condition.
        /// </summary>
        public string Operator { get; set; }
        /// <summary>
        /// Gets or sets the left operand value for the condition evaluation.
        /// This can be a scalar value or the identifier of an attribute.
        /// </summary>
        public string LeftOperandValue { get; set; }
        /// <summary>
        /// Gets or sets the right operand value for the workflow condition evaluation.
        /// </summary>
        public string RightOperandValue { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the attribute used as the left operand.
        /// </summary>
        public Guid? LeftOperandAttributeId { get; set; }
        /// <summary>
        /// Gets or sets the attribute definition that is being compared.
        /// </summary>
        public AttributeDefinition LeftOperandAttribute { get; set; }

        /// <summary>
        /// Gets or sets a unique identifier for the entity.
        /// </summary>
        public Guid? WorkflowId { get; set; }
        /// <summary>
        /// Gets or sets the workflow associated with this condition.
        /// </summary>
        public Workflow Workflow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the result is pending until the expected result is known.
        /// </summary>
        public bool PendingForExpectedResult { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the expected result is true.
        /// </summary>
        public bool ExpectedResult { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether periodic checks are enabled.
        /// </summary>
        public bool PeriodicCheckEnabled { get; set; }
    }
}
