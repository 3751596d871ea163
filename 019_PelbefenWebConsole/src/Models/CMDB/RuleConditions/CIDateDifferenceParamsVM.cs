/*
 * View model for a CI date-difference rule condition. A left argument names the two date
 * attributes being subtracted, and a right argument holds the threshold and its time unit. The DTO
 * constructor deserializes each argument from the JSON in its matching operand string. Each Get
 * method lets AutoMapper fill the command's other fields from this object, then copies the
 * argument values onto it by hand.
 */
using AutoMapper;
using Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;


namespace Pelbefen.Web.Console.Models.CMDB.RuleConditions
{
    public class CIDateDifferenceParamsVM : BaseConditionParamsVM
    {
        public DateDifferenceLeftArgumentConditionParams LeftArgument { get; set; }
        public DateDifferenceRightArgumentConditionParams RightArgument { get; set; }
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CIDateDifference;

        public CIDateDifferenceParamsVM()
        {
            // Both arguments are created up front so a freshly built instance can be bound or
            // turned into a command without null arguments.
            LeftArgument = new DateDifferenceLeftArgumentConditionParams();
            RightArgument = new DateDifferenceRightArgumentConditionParams();
        }

        public CIDateDifferenceParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Each operand string must hold a JSON object of its argument type; JSON null here
            // would leave the argument null and make both Get methods throw.
            LeftArgument = Newtonsoft.Json.JsonConvert.DeserializeObject<DateDifferenceLeftArgumentConditionParams>(condition.LeftOperandValue);
            RightArgument = Newtonsoft.Json.JsonConvert.DeserializeObject<DateDifferenceRightArgumentConditionParams>(condition.RightOperandValue);
        }

        public CreateCIDateDifferenceRuleConditionCommand GetCreateRuleConditionCommand(IMapper mapper)
        {
            // AutoMapper builds the command from this view model first; the assignments below then
            // set the subtraction and threshold fields from the nested arguments, overwriting
            // whatever the mapping put in them.
            var command = mapper.Map<CreateCIDateDifferenceRuleConditionCommand>(this);

            command.LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId;
            command.LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow;
            // Both the left and right subtraction attributes are read from LeftArgument;
            // RightArgument only supplies the threshold and unit.
            command.RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId;
            command.RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow;

            command.ThresholdValue = RightArgument.ThresholdValue;
            command.TimeUnit = RightArgument.TimeUnit;

            return command;
        }

        public UpdateCIDateDifferenceRuleConditionCommand GetUpdateRuleConditionCommand(IMapper mapper)
        {
            // Same map-then-copy steps as the create path, only producing the update command type.
            var command = mapper.Map<UpdateCIDateDifferenceRuleConditionCommand>(this);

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
