using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;

/// <summary>
/// Read model of a condition in a workflow. It compares a left operand with a right operand using
/// Operator.
/// </summary>
public class WorkflowConditionDto : BaseDto
{
    /// <summary>
    /// The unique identifier of the target entity
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Name of condition
    /// </summary>
    public string Name { get; set; } = null!;

    /// <summary>
    /// Determines the category - type of the issue condition <see cref="Enums.HelpDesk.ConditionKind"/>
    /// </summary>
    public int ConditionKind { get; set; }

    /// <summary>
    /// Determines the method by which a comparison is made of the issue condition <see cref="Enums.HelpDesk.ConditionType"/>
    /// </summary>
    public int ConditionType { get; set; }

    /// <summary>
    /// Determines the sign of comparison to calculate the result of the issue condition <see cref="Enums.Core.LogicalOperator"/>
    /// </summary>
    public string Operator { get; set; } = null!;

    /// <summary>
    /// Use to store the value used for comparison (that value might be an issue attribute identifier or a fixed value)  <see cref="LeftOperandAttributeId"/>
    /// </summary>
    public string? LeftOperandValue { get; set; }

    /// <summary>
    /// Use to store the value used for comparison (that value might be an issue attribute identifier or a fixed value) 
    /// </summary>
    public string? RightOperandValue { get; set; }

    /// <summary>
    /// Workflow that owns this condition.
    /// </summary>
    public Guid WorkflowId { get; set; }

    /// <summary>
    /// A value indicates the left operand identifier of the target <see cref="AttributeDefinitionDto"/>
    /// </summary>
    public Guid? LeftOperandAttributeId { get; set; }

    /// <summary>
    /// A value indicates the target <see cref="AttributeDefinitionDto"/> of left operand.
    /// </summary>
    public AttributeDefinitionDto? LeftOperandAttribute { get; set; }

    /// <summary>
    /// If true, instead of 'expected result' we will wait for conditions to be combined into a result
    /// </summary>
    public bool PendingForExpectedResult { get; set; }

    /// <summary>
    /// Determines expected result of issuse condition
    /// </summary>
    public bool ExpectedResult { get; set; }


    /// <summary>
    /// Flag that marks the condition for periodic checking.
    /// </summary>
    public bool PeriodicCheckEnabled { get; set; }
}
