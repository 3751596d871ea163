/*
 * Maps an issue-author condition, a field name plus a list of person ids, between stored rule or
 * workflow condition DTOs and help desk commands. It reuses the same related-person command types
 * as the assignee condition but never sets their IsNotAssigned value. The field name comes from
 * the left operand as text, and the person ids come from JSON in the right operand, read back into
 * this class.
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
    public class IssueAuthorConditionParamsVM : BaseConditionParamsVM
    {
        public String FieldName { get; set; }

        /// <summary>
        /// Required only rejects a null list; an empty list is not null and passes this check.
        /// </summary>
        [Display(Name = "Persons")]
        [Required(ErrorMessage = "No person has been selected!")]
        public List<Guid> PersonIds { get; set; }
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAuthor;


        public IssueAuthorConditionParamsVM()
        { }

        public IssueAuthorConditionParamsVM(RuleConditionDefinitionDto condition): base(condition)
        {
            this.FieldName = condition.LeftOperandValue;
            // Expects JSON like {"PersonIds":[...]}; if that key is missing, PersonIds stays null.
            this.PersonIds = JsonConvert.DeserializeObject<IssueAuthorConditionParamsVM>(condition.RightOperandValue).PersonIds;
        }

        public IssueAuthorConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            this.FieldName = condition.LeftOperandValue;
            this.PersonIds = JsonConvert.DeserializeObject<IssueAuthorConditionParamsVM>(condition.RightOperandValue).PersonIds;
        }

        /// <summary>
        /// RuleId must hold a value; the command's IsNotAssigned is left at whatever the command
        /// type starts with.
        /// </summary>
        public CreateIssueRelatedPersonRuleConditionCommand GetCreateRuleConditionCommand()
        {
            CreateIssueRelatedPersonRuleConditionCommand command = new CreateIssueRelatedPersonRuleConditionCommand
            {
                RuleId = this.RuleId.Value,
                FieldName = this.FieldName,
                PersonIds = this.PersonIds
            };

            return command;
        }

        /// <summary>
        /// Unlike the assignee version, no RuleId is copied into this update command.
        /// </summary>
        public UpdateIssueRelatedPersonRuleConditionCommand GetUpdateRuleConditionCommand()
        {
            UpdateIssueRelatedPersonRuleConditionCommand command = new UpdateIssueRelatedPersonRuleConditionCommand
            {

                FieldName = this.FieldName,
                PersonIds = this.PersonIds
            };

            return command;
        }

        /// <summary>
        /// WorkflowId must hold a value before this is called.
        /// </summary>
        public CreateIssueRelatedPersonWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            CreateIssueRelatedPersonWorkflowConditionCommand command = new CreateIssueRelatedPersonWorkflowConditionCommand
            {
                WorkflowId = this.WorkflowId.Value,
                FieldName = this.FieldName,
                PersonIds = this.PersonIds
            };

            return command;
        }

        /// <summary>
        /// Copies the field name and persons but no workflow id.
        /// </summary>
        public UpdateIssueRelatedPersonWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            UpdateIssueRelatedPersonWorkflowConditionCommand command = new UpdateIssueRelatedPersonWorkflowConditionCommand
            {
           
                FieldName = this.FieldName,
                PersonIds = this.PersonIds
            };

            return command;
        }

    }
}
