/*
 * Holds the workflow stage GUIDs chosen for a condition, for rule, SLA and workflow conditions.
 * The constructors that take a record pass it to the base constructor and deserialize its
 * RightOperandValue JSON to fill the list. Create commands pair the list with RuleId, or with the
 * SLA action type and SLA definition id. Update commands carry only the list, and no
 * workflow-condition command is built here.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueWorkflowStageConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// RequiredAttribute fails only on null, so an empty stage list is accepted.
        /// </summary>
        [Display(Name = "Workflow stages")]
        [Required(ErrorMessage = "No workflow stages selected!")]
        public List<Guid> IssueWorkflowStageIds { get; set; }

        /// <summary>
        /// Condition-kind code reported to the base class; it differs from the codes of the sibling
        /// condition view models.
        /// </summary>
        public override int ConditionType => 82;

        public IssueWorkflowStageConditionParamsVM() : base() { }

        public IssueWorkflowStageConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Only IssueWorkflowStageIds is taken from the temporary deserialized instance;
            // literal null JSON leads to a NullReferenceException on the property access.
            IssueWorkflowStageIds = JsonConvert.DeserializeObject<IssueWorkflowStageConditionParamsVM>(condition.RightOperandValue).IssueWorkflowStageIds;
        }

        public IssueWorkflowStageConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            IssueWorkflowStageIds = JsonConvert.DeserializeObject<IssueWorkflowStageConditionParamsVM>(condition.RightOperandValue).IssueWorkflowStageIds;
        }

        public IssueWorkflowStageConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            IssueWorkflowStageIds = JsonConvert.DeserializeObject<IssueWorkflowStageConditionParamsVM>(condition.RightOperandValue).IssueWorkflowStageIds;
        }

        public CreateIssueWorkflowStageRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId.Value is read without a check, so RuleId must be populated first.
            return new CreateIssueWorkflowStageRuleConditionCommand
            {
                RuleId = RuleId.Value,
                IssueWorkflowStageIds = IssueWorkflowStageIds
            };
        }

        public UpdateIssueWorkflowStageConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueWorkflowStageConditionCommand
            {
                IssueWorkflowStageIds = IssueWorkflowStageIds
            };
        }

        public CreateIssueWorkflowStageSLAConditionCommand GetCreateSLAConditionCommand()
        {
            // The SLA action type is an unchecked enum cast of the inherited id, so an
            // out-of-range number is carried through as is. Both SLAConditionActionTypeId and
            // SLADefinitionId must be set.
            return new CreateIssueWorkflowStageSLAConditionCommand
            {
                ActionType = (Pelbefen.Shared.Helpdesk.SLAConditionActionType)SLAConditionActionTypeId.Value,
                SLADefinitionId = SLADefinitionId.Value,
                IssueWorkflowStageIds = IssueWorkflowStageIds
            };
        }

        public UpdateIssueWorkflowStageSLAConditionCommand GetUpdateSLAConditionCommand()
        {
            return new UpdateIssueWorkflowStageSLAConditionCommand
            {
                IssueWorkflowStageIds = IssueWorkflowStageIds
            };
        }
    }
}
