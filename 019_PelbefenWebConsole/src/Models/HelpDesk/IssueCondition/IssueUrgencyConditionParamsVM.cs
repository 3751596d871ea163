/*
 * Holds the urgency GUIDs chosen for a condition, for rule and workflow conditions only. Each
 * record-taking constructor hands the record to the base constructor and then pulls the list out
 * of its RightOperandValue JSON. The create methods pair the list with the inherited RuleId or
 * WorkflowId, and the update methods send the list alone.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueUrgencyConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// An empty selection still passes validation, because RequiredAttribute only rejects a
        /// null list.
        /// </summary>
        [Display(Name = "Urgencies")]
        [Required(ErrorMessage = "No urgency has been selected!")]
        public List<Guid> IssueUrgencyIds { get; set; }

        public override int ConditionType => 4;

        public IssueUrgencyConditionParamsVM() : base() { }

        public IssueUrgencyConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Deserializes into a temporary instance of this class and keeps only IssueUrgencyIds;
            // JSON without that property leaves the list null.
            IssueUrgencyIds = JsonConvert.DeserializeObject<IssueUrgencyConditionParamsVM>(condition.RightOperandValue).IssueUrgencyIds;
        }

        public IssueUrgencyConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            IssueUrgencyIds = JsonConvert.DeserializeObject<IssueUrgencyConditionParamsVM>(condition.RightOperandValue).IssueUrgencyIds;
        }

        public CreateIssueUrgencyRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId must be set before calling, as its Value is read unconditionally.
            return new CreateIssueUrgencyRuleConditionCommand
            {
                RuleId = RuleId.Value,
                IssueUrgencyIds = IssueUrgencyIds
            };
        }

        public UpdateIssueUrgencyConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueUrgencyConditionCommand
            {
                IssueUrgencyIds = IssueUrgencyIds
            };
        }

        public CreateIssueUrgencyWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueUrgencyWorkflowConditionCommand
            {
                WorkflowId = WorkflowId.Value,
                IssueUrgencyIds = IssueUrgencyIds
            };
        }

        public UpdateIssueUrgencyWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueUrgencyWorkflowConditionCommand
            {
                IssueUrgencyIds = IssueUrgencyIds
            };
        }
    }
}
