/*
 * Entity for one condition of an SLA definition. Operator compares a left operand, either
 * LeftOperandValue or the attribute at LeftOperandAttributeId, with RightOperandValue. The
 * required SLADefinitionId ties each condition to one SLADefinitionEF.
 */
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.DataAccess.Entities.Models;

public class SLAConditionEF : HorizonEntityBase
{
    public string Name { get; set; }
    public int ConditionType { get; set; }
    /// <summary>
    /// ActionType is nullable, so a condition may carry no action type.
    /// </summary>
    public SLAConditionActionType? ActionType { get; set; }
    public string Operator { get; set; }
    public string LeftOperandValue { get; set; }
    public string RightOperandValue { get; set; }
    public int OrderIndex { get; set; }
    public Guid SLADefinitionId { get; set; }
    /// <summary>
    /// supported connection source types: Issue, IssueSLAResult, IssueSLA, IssueApproval, IssueRating
    /// </summary>
    public Guid? LeftOperandAttributeId { get; set; }

    public SLADefinitionEF SLADefinition { get; set; }
    public AttributeDefinitionEF? LeftOperandAttribute { get; set; }
}
