/*
 * Holds the single setting of this condition, a field name, and moves it between stored rule or
 * workflow condition DTOs and the help desk create and update commands. Unlike the other issue
 * conditions here, no JSON is parsed: the field name is read straight from the left operand, and
 * the right operand is not read. Base constructors fill the shared values first.
 */
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueAssigneeIsLoggedUserConditionParamsVM : BaseConditionParamsVM
    {
        public String FieldName { get; set; }

        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAssigneeIsLoggedUser;


        public IssueAssigneeIsLoggedUserConditionParamsVM()
        { }

        /// <summary>
        /// LeftOperandValue is taken as is, so a null stays null.
        /// </summary>
        public IssueAssigneeIsLoggedUserConditionParamsVM(RuleConditionDefinitionDto condition): base(condition)
        {
            this.FieldName = condition.LeftOperandValue;
        }

        public IssueAssigneeIsLoggedUserConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            this.FieldName = condition.LeftOperandValue;
        }

        /// <summary>
        /// RuleId must hold a value before this is called.
        /// </summary>
        public CreateIssueAssigneeIsLoggedUserRuleConditionCommand GetCreateRuleConditionCommand()
        {
            CreateIssueAssigneeIsLoggedUserRuleConditionCommand command = new CreateIssueAssigneeIsLoggedUserRuleConditionCommand
            {
                RuleId = this.RuleId.Value,
                FieldName = this.FieldName,
            };

            return command;
        }

        /// <summary>
        /// Only the field name is sent; no rule id is set on this update command.
        /// </summary>
        public UpdateIssueAssigneeIsLoggedUserConditionCommand GetUpdateRuleConditionCommand()
        {
            UpdateIssueAssigneeIsLoggedUserConditionCommand command = new UpdateIssueAssigneeIsLoggedUserConditionCommand
            {
                FieldName = this.FieldName,

            };

            return command;
        }

        /// <summary>
        /// WorkflowId must hold a value before this is called.
        /// </summary>
        public CreateIssueAssigneeIsLoggedUserWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            CreateIssueAssigneeIsLoggedUserWorkflowConditionCommand command = new CreateIssueAssigneeIsLoggedUserWorkflowConditionCommand
            {
                WorkflowId = this.WorkflowId.Value,
                FieldName = this.FieldName,
            };

            return command;
        }

        public UpdateIssueAssigneeIsLoggedUserWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            UpdateIssueAssigneeIsLoggedUserWorkflowConditionCommand command = new UpdateIssueAssigneeIsLoggedUserWorkflowConditionCommand
            {
                FieldName = this.FieldName,
            };

            return command;
        }

    }
}
