/*
 * View model for a date-difference rule condition on CI relations, with the same shape as the CI
 * variant. A left argument names the two date attributes to subtract, and a right argument gives
 * the threshold and time unit. The DTO constructor deserializes each argument from its operand's
 * JSON. The Get methods map this object to a command with AutoMapper, then copy the argument
 * fields onto the command explicitly.
 */
using AutoMapper;
using Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;


namespace Pelbefen.Web.Console.Models.CMDB.RuleConditions
{
    public class CIRelationDateDifferenceParamsVM : BaseConditionParamsVM
    {
        public DateDifferenceLeftArgumentConditionParams LeftArgument { get; set; }
        public DateDifferenceRightArgumentConditionParams RightArgument { get; set; }
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CIRelationDateDifference;

        public CIRelationDateDifferenceParamsVM()
        {
            // Defaults avoid null arguments when the parameterless constructor is used for binding
            // or a new condition.
            LeftArgument = new DateDifferenceLeftArgumentConditionParams();
            RightArgument = new DateDifferenceRightArgumentConditionParams();
        }

        public CIRelationDateDifferenceParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Left and right operand strings are JSON objects of the two argument types; JSON null
            // would leave an argument null and the Get methods would then throw.
            LeftArgument = Newtonsoft.Json.JsonConvert.DeserializeObject<DateDifferenceLeftArgumentConditionParams>(condition.LeftOperandValue);
            RightArgument = Newtonsoft.Json.JsonConvert.DeserializeObject<DateDifferenceRightArgumentConditionParams>(condition.RightOperandValue);
        }

        public CreateCIRelationDateDifferenceRuleConditionCommand GetCreateRuleConditionCommand(IMapper mapper)
        {
            // Mapping runs first so that the assignments below win over any values AutoMapper
            // copied for the same command properties.
            var command = mapper.Map<CreateCIRelationDateDifferenceRuleConditionCommand>(this);

            command.LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId;
            command.LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow;
            // The right subtraction attribute also comes from LeftArgument, which holds both ends
            // of the subtraction.
            command.RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId;
            command.RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow;

            command.ThresholdValue = RightArgument.ThresholdValue;
            command.TimeUnit = RightArgument.TimeUnit;

            return command;
        }

        public UpdateCIRelationDateDifferenceRuleConditionCommand GetUpdateRuleConditionCommand(IMapper mapper)
        {
            // The update path repeats the create path's mapping and copying, producing the update
            // command type.
            var command = mapper.Map<UpdateCIRelationDateDifferenceRuleConditionCommand>(this);

            command.LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId;
            command.LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow;
            command.RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId;
            command.RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow;

            command.ThresholdValue = RightArgument.ThresholdValue;
            command.TimeUnit = RightArgument.TimeUnit;

            return command;
        }
    }
}
