/*
 * Holds the Jira priority GUIDs chosen for a condition. Records from rules, SLAs, workflows and
 * form attributes are accepted by passing them to the base constructor and parsing the
 * RightOperandValue JSON into the list. Commands are produced only for rules and workflows:
 * creates add the inherited RuleId or WorkflowId, and updates send the list alone. SLA and
 * form-attribute conditions can be read here, but no command is built for them.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class JiraIssuePriorityConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Validation rejects only a null list; an empty list passes RequiredAttribute.
        /// </summary>
        [Display(Name = "Jira priorities")]
        [Required(ErrorMessage = "No priority has been selected!")]
        public List<Guid> JiraIssuePriorityIds { get; set; }

        public override int ConditionType => 106;

        public JiraIssuePriorityConditionParamsVM() : base() { }

        public JiraIssuePriorityConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // The JSON is read into a temporary instance of this class, and only
            // JiraIssuePriorityIds survives; a missing property yields a null list.
            JiraIssuePriorityIds = JsonConvert.DeserializeObject<JiraIssuePriorityConditionParamsVM>(condition.RightOperandValue).JiraIssuePriorityIds;
        }

        public JiraIssuePriorityConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            JiraIssuePriorityIds = JsonConvert.DeserializeObject<JiraIssuePriorityConditionParamsVM>(condition.RightOperandValue).JiraIssuePriorityIds;
        }

        public JiraIssuePriorityConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            JiraIssuePriorityIds = JsonConvert.DeserializeObject<JiraIssuePriorityConditionParamsVM>(condition.RightOperandValue).JiraIssuePriorityIds;
        }

        /// <summary>
        /// Takes a form-attribute condition, not a form-definition one, and parses its right
        /// operand the same way.
        /// </summary>
        public JiraIssuePriorityConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
        {
            JiraIssuePriorityIds = JsonConvert.DeserializeObject<JiraIssuePriorityConditionParamsVM>(condition.RightOperandValue).JiraIssuePriorityIds;
        }

        public CreateJiraIssuePriorityRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateJiraIssuePriorityRuleConditionCommand
            {
                RuleId = RuleId.Value,
                JiraIssuePriorityIds = JiraIssuePriorityIds
            };
        }

        public UpdateJiraIssuePriorityConditionCommand GetUpdateRuleConditionCommand()
        {
            // The view model's JiraIssuePriorityIds is copied into a command property named
            // IssueJiraPriorityIds. The names differ, so renaming either side means keeping this
            // pairing by hand.
            return new UpdateJiraIssuePriorityConditionCommand
            {
                IssueJiraPriorityIds = JiraIssuePriorityIds
            };
        }

        public CreateJiraIssuePriorityWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            // WorkflowId.Value is read unconditionally, so WorkflowId must hold a value before
            // calling.
            return new CreateJiraIssuePriorityWorkflowConditionCommand
            {
                WorkflowId = WorkflowId.Value,
                JiraIssuePriorityIds = JiraIssuePriorityIds
            };
        }

        public UpdateJiraIssuePriorityWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            // Same property-name pairing as the rule update: the list goes into
            // IssueJiraPriorityIds.
            return new UpdateJiraIssuePriorityWorkflowConditionCommand
            {
                IssueJiraPriorityIds = JiraIssuePriorityIds
            };
        }
    }
}
