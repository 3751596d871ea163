/*
 * Holds the Jira project GUIDs chosen for a condition. It accepts the widest range of source
 * records here: rule, SLA, workflow, form-attribute, comment-template and form-definition
 * conditions. Each such constructor hands the record to the base constructor and deserializes its
 * RightOperandValue JSON into the list. Commands are built only for rules and workflows, with
 * creates adding RuleId or WorkflowId. The workflow update also copies the inherited Operator.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class JiraIssueProjectConditionParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType => 108;

        /// <summary>
        /// No RequiredAttribute is applied here, so model validation accepts a null or empty
        /// project list.
        /// </summary>
        [Display(Name = "Jira projects")]
        public List<Guid> JiraProjectIds { get; set; }

        public JiraIssueProjectConditionParamsVM() : base() { }

        public JiraIssueProjectConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // A temporary instance is deserialized and only JiraProjectIds is kept;
            // {"JiraProjectIds":[p1]} gives a one-element list, and JSON that is just null throws
            // on the property access.
            JiraProjectIds = JsonConvert.DeserializeObject<JiraIssueProjectConditionParamsVM>(condition.RightOperandValue).JiraProjectIds;
        }

        public JiraIssueProjectConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            JiraProjectIds = JsonConvert.DeserializeObject<JiraIssueProjectConditionParamsVM>(condition.RightOperandValue).JiraProjectIds;
        }

        public JiraIssueProjectConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            JiraProjectIds = JsonConvert.DeserializeObject<JiraIssueProjectConditionParamsVM>(condition.RightOperandValue).JiraProjectIds;
        }

        public JiraIssueProjectConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
        {
            JiraProjectIds = JsonConvert.DeserializeObject<JiraIssueProjectConditionParamsVM>(condition.RightOperandValue).JiraProjectIds;
        }

        /// <summary>
        /// Comment-template conditions are parsed the same way, through the base constructor
        /// overload for that record type.
        /// </summary>
        public JiraIssueProjectConditionParamsVM(IssueCommentTemplateConditionDto condition) : base(condition)
        {
            JiraProjectIds = JsonConvert.DeserializeObject<JiraIssueProjectConditionParamsVM>(condition.RightOperandValue).JiraProjectIds;
        }

        public JiraIssueProjectConditionParamsVM(FormDefinitionConditionDto condition) : base(condition)
        {
            JiraProjectIds = JsonConvert.DeserializeObject<JiraIssueProjectConditionParamsVM>(condition.RightOperandValue).JiraProjectIds;
        }

        public CreateJiraIssueProjectRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId must already be set, as its Value is read without a check.
            return new CreateJiraIssueProjectRuleConditionCommand
            {
                RuleId = RuleId.Value,
                JiraProjectIds = JiraProjectIds
            };
        }

        public UpdateJiraIssueProjectRuleConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateJiraIssueProjectRuleConditionCommand
            {
                JiraProjectIds = JiraProjectIds
            };
        }

        public CreateJiraIssueProjectWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            // WorkflowId.Value is read unconditionally, so the workflow id must be populated
            // before calling.
            return new CreateJiraIssueProjectWorkflowConditionCommand
            {
                WorkflowId = WorkflowId.Value,
                JiraProjectIds = JiraProjectIds
            };
        }

        public UpdateJiraIssueProjectWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            // Unlike the other update commands in these view models, this one carries the
            // inherited Operator as well as the ids, so an operator change made on the form
            // reaches the workflow update.
            return new UpdateJiraIssueProjectWorkflowConditionCommand
            {
                Operator = Operator,
                JiraProjectIds = JiraProjectIds
            };
        }
    }
}
