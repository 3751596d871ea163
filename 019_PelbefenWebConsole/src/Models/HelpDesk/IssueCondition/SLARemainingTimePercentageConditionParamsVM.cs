/*
 * Condition parameters for an SLA remaining-time percentage threshold on a named field, for rules
 * and workflows. Unlike the time-based variant, the threshold passes through unchanged in both
 * directions with no unit conversion. It builds the same command types as
 * SLARemainingTimeConditionParamsVM, filling ThresholdValue with the raw number instead of
 * seconds.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;

using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class SLARemainingTimePercentageConditionParamsVM : BaseConditionParamsVM
{
    public string FieldName { get; set; }

    public int ThresholdValue { get; set; }

    public override int ConditionType { get { return 11; } }

    public SLARemainingTimePercentageConditionParamsVM()
    {

    }
        
    public SLARemainingTimePercentageConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        this.FieldName = condition.LeftOperandValue;
        // Only ThresholdValue is taken from the right-operand JSON; a stored 25 stays 25.
        var value = JsonConvert.DeserializeObject<SLARemainingTimePercentageConditionParamsVM>(condition.RightOperandValue).ThresholdValue;
        this.ThresholdValue = value;
    }

    public SLARemainingTimePercentageConditionParamsVM(WorkflowConditionDto condition) : base(condition)
    {
        this.FieldName = condition.LeftOperandValue;
        var value = JsonConvert.DeserializeObject<SLARemainingTimePercentageConditionParamsVM>(condition.RightOperandValue).ThresholdValue;
        this.ThresholdValue = value;
    }

    /// <summary>
    /// RuleId must hold a value before calling, since its Value is read directly.
    /// </summary>
    public CreateIssueSLARemainingTimeConditionCommand GetCreateRuleConditionCommand()
    {
        return new CreateIssueSLARemainingTimeConditionCommand
        {
            RuleId = RuleId.Value,
            FieldName = FieldName,
            ThresholdValue = ThresholdValue,
        };
    }

    public UpdateIssueSLARemainingTimeConditionCommand GetUpdateRuleConditionCommand()
    {
        return new UpdateIssueSLARemainingTimeConditionCommand
        {
            FieldName = this.FieldName,
            ThresholdValue = ThresholdValue,
        };
    }

    public CreateIssueSLARemainingTimeWorkflowConditionCommand GetCreateWorkflowConditionCommand()
    {
        return new CreateIssueSLARemainingTimeWorkflowConditionCommand
        {
            WorkflowId = WorkflowId.Value,
            FieldName = FieldName,
            ThresholdValue = ThresholdValue,
        };
    }

    /// <summary>
    /// Only field name and threshold are filled; no Operator is copied.
    /// </summary>
    public UpdateIssueSLARemainingTimeWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
    {
        return new UpdateIssueSLARemainingTimeWorkflowConditionCommand
        {
            FieldName = FieldName,
            ThresholdValue = ThresholdValue,
        };
    }
}
