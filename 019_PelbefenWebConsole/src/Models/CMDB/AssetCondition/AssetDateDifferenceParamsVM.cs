/*
 * Holds the form state for an asset rule condition that compares the difference between two date
 * values with a threshold, and turns it into create or update commands. A stored condition is
 * rebuilt from a RuleConditionDefinitionDto by parsing its two operand JSON strings into the
 * argument objects, while a new one starts with empty argument objects. Both command builders map
 * the common fields with AutoMapper and then copy the argument values by hand.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCondition;

public class AssetDateDifferenceParamsVM : BaseConditionParamsVM
{
    public DateDifferenceLeftArgumentConditionParams LeftArgument { get; set; }
    public DateDifferenceRightArgumentConditionParams RightArgument { get; set; }
    public override int ConditionType => 32;

    public AssetDateDifferenceParamsVM()
    {
        // Empty nested objects let the command builders read their properties on a freshly created
        // instance.
        LeftArgument = new DateDifferenceLeftArgumentConditionParams();
        RightArgument = new DateDifferenceRightArgumentConditionParams();
    }

    public AssetDateDifferenceParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        // Each operand is stored as its own JSON string: the left one describes both sides of the
        // subtraction, the right one the threshold and time unit.
        LeftArgument = JsonConvert.DeserializeObject<DateDifferenceLeftArgumentConditionParams>(condition.LeftOperandValue);
        RightArgument = JsonConvert.DeserializeObject<DateDifferenceRightArgumentConditionParams>(condition.RightOperandValue);
    }

    public CreateAssetDateDifferenceRuleConditionCommand GetCreateCommand(IMapper mapper)
    {
        // These assignments run after mapping, so they replace whatever the mapper set on the same
        // properties; both subtraction sides come from LeftArgument, threshold and unit from
        // RightArgument.
        var command = mapper.Map<CreateAssetDateDifferenceRuleConditionCommand>(this);
        command.LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId;
        command.LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow;
        command.RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId;
        command.RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow;
        command.ThresholdValue = RightArgument.ThresholdValue;
        command.TimeUnit = RightArgument.TimeUnit;

        return command;
    }

    public UpdateAssetDateDifferenceConditionCommand GetUpdateCommand(IMapper mapper)
    {
        // Same copy as in GetCreateCommand onto the update command type, so a new argument field
        // has to be added in both places.
        var command = mapper.Map<UpdateAssetDateDifferenceConditionCommand>(this);
        command.LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId;
        command.LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow;
        command.RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId;
        command.RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow;
        command.ThresholdValue = RightArgument.ThresholdValue;
        command.TimeUnit = RightArgument.TimeUnit;

        return command;
    }


}
