/*
 * Condition parameters for a subscription remaining-time threshold, used only by rules. The DTO
 * constructor copies both threshold and unit from the right-operand JSON as stored, and the two
 * command builders pass them on unchanged.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;

using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

public class SubscriptionTimeRemainingConditionParamsVM : BaseConditionParamsVM
{
    public int ThresholdValue { get; set; }

    public string TimeUnit { get; set; }

    public override int ConditionType { get { return 111; } }

    public SubscriptionTimeRemainingConditionParamsVM()
    {

    }

    public SubscriptionTimeRemainingConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        // The unit is stored in the JSON alongside the number, so nothing is derived from the
        // value as in the SLA time condition.
        var conditionTmp = JsonConvert.DeserializeObject<SubscriptionTimeRemainingConditionParamsVM>(condition.RightOperandValue);

        this.ThresholdValue = conditionTmp.ThresholdValue;
        this.TimeUnit = conditionTmp.TimeUnit;
    }

    /// <summary>
    /// RuleId must hold a value before this is called.
    /// </summary>
    public CreateSubscriptionTimeRemainingConditionCommand GetCreateRuleConditionCommand()
    {
        return new CreateSubscriptionTimeRemainingConditionCommand
        {
            RuleId = RuleId.Value,
            ThresholdValue = ThresholdValue,
            TimeUnit = TimeUnit,
        };
    }

    public UpdateSubscriptionTimeRemainingConditionCommand GetUpdateRuleConditionCommand()
    {
        return new UpdateSubscriptionTimeRemainingConditionCommand
        {
            ThresholdValue = this.ThresholdValue,
            TimeUnit = this.TimeUnit
        };
    }
}
