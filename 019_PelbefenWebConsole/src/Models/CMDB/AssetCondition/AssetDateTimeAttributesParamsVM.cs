/*
 * Holds the form state for an asset rule condition built from one date-time attribute and a
 * specified value, and produces create or update commands from it. A stored condition is restored
 * by parsing its left and right operand JSON into the two argument objects, while a new one starts
 * with empty ones. Each command builder maps the common fields with AutoMapper, then sets the
 * attribute id and the value.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCondition;

public class AssetDateTimeAttributesParamsVM : BaseConditionParamsVM
{
    public DateTimeAttributesLeftArgumentConditionParams LeftArgument { get; set; }
    public DateTimeAttributesRightArgumentConditionParams RightArgument { get; set; }
    public override int ConditionType => 90;

    public AssetDateTimeAttributesParamsVM()
    {
        LeftArgument = new DateTimeAttributesLeftArgumentConditionParams();
        // Creating both argument objects here keeps GetCreateCommand and GetUpdateCommand from
        // reading through null on a new instance.
        RightArgument = new DateTimeAttributesRightArgumentConditionParams();
    }

    public AssetDateTimeAttributesParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        // The attribute id comes only from the left operand JSON and the specified value only from
        // the right.
        LeftArgument = JsonConvert.DeserializeObject<DateTimeAttributesLeftArgumentConditionParams>(condition.LeftOperandValue);
        RightArgument = JsonConvert.DeserializeObject<DateTimeAttributesRightArgumentConditionParams>(condition.RightOperandValue);
    }

    public CreateAssetDateTimeAttributesRuleConditionCommand GetCreateCommand(IMapper mapper)
    {
        // Both values are assigned after mapping, so they override anything the mapper put into
        // those properties.
        var command = mapper.Map<CreateAssetDateTimeAttributesRuleConditionCommand>(this);
        command.LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId;
        command.SpecifiedValue = RightArgument.SpecifiedValue;

        return command;
    }

    public UpdateAssetDateTimeAttributesConditionCommand GetUpdateCommand(IMapper mapper)
    {
        var command = mapper.Map<UpdateAssetDateTimeAttributesConditionCommand>(this);
        command.LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId;
        command.SpecifiedValue = RightArgument.SpecifiedValue;

        return command;
    }
}
