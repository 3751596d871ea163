/*
 * Date difference condition parameters for a document rule, kept as a left and a right argument
 * object. They come either empty from the parameterless constructor or from a stored condition
 * whose operand values are JSON text. They become create or update commands by mapping this object
 * with AutoMapper and then copying the argument fields across.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.Console.Models.Core.DocumentCondition
{
    public class DocumentDateDifferenceParamsVM : BaseConditionParamsVM
    {
        public DateDifferenceLeftArgumentConditionParams LeftArgument { get; set; }
        public DateDifferenceRightArgumentConditionParams RightArgument { get; set; }

        /// <summary>
        /// Fixed type code that this condition reports through the base class.
        /// </summary>
        public override int ConditionType => 33;

        public DocumentDateDifferenceParamsVM()
        {
            LeftArgument = new();
            RightArgument = new();
        }

        /// <summary>
        /// Both operand strings must hold JSON for the matching argument types. The base
        /// constructor reads the shared condition fields first.
        /// </summary>
        public DocumentDateDifferenceParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            LeftArgument = JsonConvert.DeserializeObject<DateDifferenceLeftArgumentConditionParams>(condition.LeftOperandValue);
            RightArgument = JsonConvert.DeserializeObject<DateDifferenceRightArgumentConditionParams>(condition.RightOperandValue);
        }

        /// <summary>
        /// The left argument supplies both subtraction attributes and their now flags; the right
        /// argument supplies the threshold and time unit. These assignments run after mapping, so
        /// they override anything the mapper set for the same fields.
        /// </summary>
        public CreateDocumentDateDifferenceRuleConditionCommand GetCreateCommand(IMapper mapper)
        {
            var cmd = mapper.Map<CreateDocumentDateDifferenceRuleConditionCommand>(this);

            cmd.LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId;
            cmd.LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow;
            cmd.RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId;
            cmd.RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow;
            cmd.ThresholdValue = RightArgument.ThresholdValue;
            cmd.TimeUnit = RightArgument.TimeUnit;

            return cmd;
        }

        /// <summary>
        /// Same copying as GetCreateCommand but into the update command, so both methods must
        /// change together if the argument fields change.
        /// </summary>
        public UpdateDocumentDateDifferenceConditionCommand GetUpdateCommand(IMapper mapper)
        {
            var cmd = mapper.Map<UpdateDocumentDateDifferenceConditionCommand>(this);

            cmd.LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId;
            cmd.LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow;
            cmd.RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId;
            cmd.RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow;
            cmd.ThresholdValue = RightArgument.ThresholdValue;
            cmd.TimeUnit = RightArgument.TimeUnit;

            return cmd;
        }
    }
}
