/*
 * Maps a condition that pairs an attribute id with a context type between condition DTOs and help
 * desk commands, for both rules and workflows. The attribute id comes straight from the DTO's
 * LeftOperandAttributeId. The context type is recovered from JSON in the right operand, which is
 * read back into this class. Both values are marked Required, so data-annotation validation flags
 * a post that lacks either one.
 */
using Newtonsoft.Json;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueAttributeValueExistsInContextConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Nullable so that an unselected value binds as null and fails Required; a non-nullable
        /// Guid always has a value and would never trip the check.
        /// </summary>
        [Required(ErrorMessage = "Dictionary is required!")]
        public Guid? LeftOperandAttributeId { get; set; }


        /// <summary>
        /// Required with its default settings also rejects an empty or whitespace-only string.
        /// </summary>
        [Required(ErrorMessage = "ContextType is required!")]
        public String ContextType   { get; set; }

        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAttributeValueExistsInContext;


        public IssueAttributeValueExistsInContextConditionParamsVM()
        { }

        public IssueAttributeValueExistsInContextConditionParamsVM(RuleConditionDefinitionDto condition): base(condition)
        {
            // Only ContextType is taken from the JSON; the attribute id comes from the DTO's own
            // property on the next line.
            this.ContextType = JsonConvert.DeserializeObject<IssueAttributeValueExistsInContextConditionParamsVM>(condition.RightOperandValue).ContextType;
            this.LeftOperandAttributeId = condition.LeftOperandAttributeId;

        }

        public IssueAttributeValueExistsInContextConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            this.ContextType = JsonConvert.DeserializeObject<IssueAttributeValueExistsInContextConditionParamsVM>(condition.RightOperandValue).ContextType;
            this.LeftOperandAttributeId = condition.LeftOperandAttributeId;
        }

        /// <summary>
        /// RuleId must hold a value; the attribute id is passed on still nullable.
        /// </summary>
        public CreateIssueAttributeValueExistsInContextRuleConditionCommand GetCreateRuleConditionCommand()
        {
            CreateIssueAttributeValueExistsInContextRuleConditionCommand command = new CreateIssueAttributeValueExistsInContextRuleConditionCommand
            {
                RuleId = this.RuleId.Value,
                LeftOperandAttributeId = this.LeftOperandAttributeId,
                ContextType = this.ContextType
            };

            return command;
        }

        /// <summary>
        /// Copies only the two operands, with no rule id and no operator.
        /// </summary>
        public UpdateIssueAttributeValueExistsInContextRuleConditionCommand GetUpdateRuleConditionCommand()
        {
            UpdateIssueAttributeValueExistsInContextRuleConditionCommand command = new UpdateIssueAttributeValueExistsInContextRuleConditionCommand
            {
                LeftOperandAttributeId = this.LeftOperandAttributeId,
                ContextType = this.ContextType
            };

            return command;
        }

        public CreateIssueAttributeValueExistsInContextWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            CreateIssueAttributeValueExistsInContextWorkflowConditionCommand command = new CreateIssueAttributeValueExistsInContextWorkflowConditionCommand
            {
                WorkflowId = this.WorkflowId.Value,
                LeftOperandAttributeId = this.LeftOperandAttributeId,
                ContextType = this.ContextType
            };

            return command;
        }

        /// <summary>
        /// Unlike the rule update, this also copies Operator from the base class; the workflow id
        /// is still not set.
        /// </summary>
        public UpdateIssueAttributeValueExistsInContextWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            UpdateIssueAttributeValueExistsInContextWorkflowConditionCommand command = new UpdateIssueAttributeValueExistsInContextWorkflowConditionCommand
            {
                Operator = this.Operator,
                LeftOperandAttributeId = this.LeftOperandAttributeId,
                ContextType = this.ContextType
            };

            return command;
        }
    }
}
