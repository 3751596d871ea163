/*
 * Parameters of a date difference condition on knowledge base posts, held as two argument objects.
 * The left one names the two dates to subtract, each an attribute or the current time. The right
 * one holds the threshold and its time unit. A condition loaded from a DTO gets both objects from
 * its stored JSON operands. Both command builders let AutoMapper copy the shared base fields and
 * then copy the argument fields explicitly.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBaseCondition
{
    public class KnowledgeBasePostDateDifferenceConditionParamsVM : IssueCondition.BaseConditionParamsVM
    {
        /// <summary>
        /// Fixed condition type code that this subclass reports through the base class.
        /// </summary>
        public override int ConditionType => 95; 

        public DateDifferenceLeftArgumentConditionParams LeftArgument { get; set; }
        public DateDifferenceRightArgumentConditionParams RightArgument { get; set; }

        public KnowledgeBasePostDateDifferenceConditionParamsVM() : base()
        {
            // Starts with empty argument objects so a new form can bind into them without null
            // checks.
            LeftArgument = new();
            RightArgument = new();
        }

        public KnowledgeBasePostDateDifferenceConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Each operand is a separate JSON string. A JSON value of null leaves the matching
            // argument null, and the command builders then throw.
            LeftArgument = JsonConvert.DeserializeObject<DateDifferenceLeftArgumentConditionParams>(condition.LeftOperandValue);
            RightArgument = JsonConvert.DeserializeObject<DateDifferenceRightArgumentConditionParams>(condition.RightOperandValue);
        }

        public CreateKnowledgeBasePostDateDifferenceRuleConditionCommand GetCreateCommand(IMapper mapper)
        {
            CreateKnowledgeBasePostDateDifferenceRuleConditionCommand command = mapper.Map<CreateKnowledgeBasePostDateDifferenceRuleConditionCommand>(this);

            // The argument fields are set after mapping, so they take precedence over anything the
            // mapper wrote. Both subtraction operands come from LeftArgument.
            command.LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId;
            command.LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow;
            command.RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId;
            command.RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow;
            command.ThresholdValue = RightArgument.ThresholdValue;
            command.TimeUnit = RightArgument.TimeUnit;

            return command;
        }
        public UpdateKnowledgeBasePostDateDifferenceConditionCommand GetUpdateCommand(IMapper mapper)
        {
            UpdateKnowledgeBasePostDateDifferenceConditionCommand command = mapper.Map<UpdateKnowledgeBasePostDateDifferenceConditionCommand>(this);

            // Same field copy as in the create command, applied to the update command.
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
