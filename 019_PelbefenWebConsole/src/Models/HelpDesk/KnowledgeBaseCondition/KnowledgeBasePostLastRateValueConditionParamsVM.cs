/*
 * Parameters of a condition that compares a knowledge base post's last rate with one number. The
 * number is read from the stored right operand JSON and turned into create or update commands.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBaseCondition
{
    public class KnowledgeBasePostLastRateValueConditionParamsVM : IssueCondition.BaseConditionParamsVM
    {
        public override int ConditionType => 94;

        public double Value { set; get; }

        public KnowledgeBasePostLastRateValueConditionParamsVM() : base()
        {

        }
        public KnowledgeBasePostLastRateValueConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // The JSON is an object with a Value property. It is read by deserializing into this
            // same class and keeping only Value.
            Value = JsonConvert.DeserializeObject<KnowledgeBasePostLastRateValueConditionParamsVM>(condition.RightOperandValue).Value;
        }

        public CreateKnowledgeBasePostLastRateValueConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId must be set, because casting a null Guid? throws InvalidOperationException.
            // The update command carries only Value.
            CreateKnowledgeBasePostLastRateValueConditionCommand command = new()
            {
                RuleId = (Guid)RuleId,
                Value = Value
            };
            return command;
        }

        public UpdateKnowledgeBasePostLastRateValueConditionCommand GetUpdateRuleConditionCommand()
        {
            UpdateKnowledgeBasePostLastRateValueConditionCommand command = new()
            {
                Value = Value
            };
            return command;
        }

    }
}
