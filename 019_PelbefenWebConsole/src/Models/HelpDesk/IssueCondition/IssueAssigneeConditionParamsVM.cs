/*
 * Carries an issue-assignee condition between the console's edit forms and the help desk command
 * layer. An instance is either built empty by model binding or filled from a stored rule or
 * workflow condition DTO, and is then turned into one of four create or update commands. The left
 * operand holds the field name as plain text. The right operand holds JSON that is read back into
 * this same class to recover the person list and the not-assigned flag. The base constructor runs
 * first, so shared values such as the rule or workflow id are set before the fields here.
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
    public class IssueAssigneeConditionParamsVM : BaseConditionParamsVM
    {
        public String FieldName { get; set; }

        [Display(Name = "Persons")]
        public List<Guid> PersonIds { get; set; }

        /// <summary>
        /// Starts false, so a form post or stored JSON that omits this flag leaves it false.
        /// </summary>
        public Boolean IsNotAssigned { get; set; } = false;
        /// <summary>
        /// Get-only, so Json.NET skips it when stored JSON is read back into this class.
        /// </summary>
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAssignee;


        public IssueAssigneeConditionParamsVM()
        { }

        public IssueAssigneeConditionParamsVM(RuleConditionDefinitionDto condition): base(condition)
        {
            this.FieldName = condition.LeftOperandValue;
            // RightOperandValue is JSON shaped like this class, e.g.
            // {"PersonIds":[...],"IsNotAssigned":true}. It is parsed here and again on the next
            // line, and only these two values are kept from the temporary objects.
            this.PersonIds = JsonConvert.DeserializeObject<IssueAssigneeConditionParamsVM>(condition.RightOperandValue).PersonIds;
            this.IsNotAssigned = JsonConvert.DeserializeObject<IssueAssigneeConditionParamsVM>(condition.RightOperandValue).IsNotAssigned;
        }

        public IssueAssigneeConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            this.FieldName = condition.LeftOperandValue;
            this.PersonIds = JsonConvert.DeserializeObject<IssueAssigneeConditionParamsVM>(condition.RightOperandValue).PersonIds;
            this.IsNotAssigned = JsonConvert.DeserializeObject<IssueAssigneeConditionParamsVM>(condition.RightOperandValue).IsNotAssigned;
        }


        /// <summary>
        /// RuleId must hold a value before this is called, since its Value is read; the command
        /// gets the same list instance, not a copy.
        /// </summary>
        public CreateIssueRelatedPersonRuleConditionCommand GetCreateRuleConditionCommand()
        {
            CreateIssueRelatedPersonRuleConditionCommand command = new CreateIssueRelatedPersonRuleConditionCommand
            {
                RuleId = this.RuleId.Value,
                FieldName = this.FieldName,
                PersonIds = this.PersonIds,
                IsNotAssigned = this.IsNotAssigned
            };

            return command;
        }

        public UpdateIssueRelatedPersonRuleConditionCommand GetUpdateRuleConditionCommand()
        {
            UpdateIssueRelatedPersonRuleConditionCommand command = new UpdateIssueRelatedPersonRuleConditionCommand
            {

                RuleId = this.RuleId.Value,
                FieldName = this.FieldName,
                PersonIds = this.PersonIds,
                IsNotAssigned = this.IsNotAssigned
            };

            return command;
        }

        public CreateIssueRelatedPersonWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            CreateIssueRelatedPersonWorkflowConditionCommand command = new CreateIssueRelatedPersonWorkflowConditionCommand
            {
                WorkflowId = this.WorkflowId.Value,
                FieldName = this.FieldName,
                PersonIds = this.PersonIds,
                IsNotAssigned = this.IsNotAssigned
            };

            return command;
        }

        /// <summary>
        /// Unlike the create variant, this carries only the person list and flag; neither the field
        /// name nor the workflow id is set.
        /// </summary>
        public UpdateIssueRelatedPersonWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            UpdateIssueRelatedPersonWorkflowConditionCommand command = new UpdateIssueRelatedPersonWorkflowConditionCommand
            {
                PersonIds = this.PersonIds,
                IsNotAssigned = this.IsNotAssigned
            };

            return command;
        }

    }
}
