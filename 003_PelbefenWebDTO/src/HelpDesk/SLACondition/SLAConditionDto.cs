/*
 * Read model for one SLA condition: its operator and operands as strings, the condition kind as an
 * int, and the owning SLA definition.
 */
using System;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.SLACondition;

public class SLAConditionDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }

    public int ConditionType { get; set; }

    /// <summary>
    /// Nullable here, unlike the non-nullable ActionType on the create commands.
    /// </summary>
    public SLAConditionActionType? ActionType { get; set; }
    public string Operator { get; set; }
    public string LeftOperandValue { get; set; }
    public string RightOperandValue { get; set; }
    public Guid SLADefinitionId { get; set; }
    public Guid? LeftOperandAttributeId { get; set; }
}
