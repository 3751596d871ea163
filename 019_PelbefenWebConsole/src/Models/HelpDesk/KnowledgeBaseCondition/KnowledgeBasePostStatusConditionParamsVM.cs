/*
 * Parameters of a condition that matches a knowledge base post against a list of status ids. The
 * ids are read from the stored right operand JSON and turned into create or update commands.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBaseCondition
{
    public class KnowledgeBasePostStatusConditionParamsVM : IssueCondition.BaseConditionParamsVM
    {
        public override int ConditionType => 92;

        public List<Guid> StatusIds { get; set; }

        public KnowledgeBasePostStatusConditionParamsVM() : base()
        {
          
        }

        public KnowledgeBasePostStatusConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Deserializes the whole class from the operand JSON and keeps only StatusIds. The
            // same list reference is handed on to the commands below.
            StatusIds = JsonConvert.DeserializeObject<KnowledgeBasePostStatusConditionParamsVM>(condition.RightOperandValue).StatusIds;
        }

        public CreateKnowledgeBasePostStatusRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // Needs RuleId set, since casting a null value throws. The update command leaves
            // RuleId out.
            CreateKnowledgeBasePostStatusRuleConditionCommand command = new()
            {
                RuleId = (Guid)RuleId,
                StatusIds = StatusIds
            };
            return command;
        }
        public UpdateKnowledgeBasePostStatusRuleConditionCommand GetUpdateRuleConditionCommand()
        {
            UpdateKnowledgeBasePostStatusRuleConditionCommand command = new()
            {
                StatusIds = StatusIds
            };
            return command;
        }

    }
}
