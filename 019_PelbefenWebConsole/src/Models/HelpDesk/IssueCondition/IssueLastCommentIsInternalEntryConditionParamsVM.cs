/*
 * Holds a single yes/no value for a last-comment condition that can belong to a rule, an SLA
 * definition or a workflow. Each of the three DTO constructors passes its DTO to the matching base
 * constructor. Each then reads Value from the JSON in that DTO's RightOperandValue. For each owner
 * kind there is a pair of methods that turn the view model back into a create or an update
 * command. The create commands also need the owner's id from the base class, while the update
 * commands carry only Value.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared.Helpdesk;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueLastCommentIsInternalEntryConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Read from the Value property of the RightOperandValue JSON and sent unchanged in every
        /// command.
        /// </summary>
        public bool Value { get; set; }
        /// <summary>
        /// The same rule condition type is returned whether the instance came from a rule, SLA or
        /// workflow DTO.
        /// </summary>
        public override int ConditionType
        {
            get { return (int)RuleConditionType.IssueLastCommentIsInternalEntry; }           
        }
        public IssueLastCommentIsInternalEntryConditionParamsVM() { }
        public IssueLastCommentIsInternalEntryConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // JsonConvert builds a temporary instance through the parameterless constructor, so
            // only Value comes from the JSON. The base fields come from the DTO through
            // base(condition).
            this.Value = JsonConvert.DeserializeObject<IssueLastCommentIsInternalEntryConditionParamsVM>(condition.RightOperandValue).Value;
        }
        /// <summary>
        /// Same JSON read as for rules; only the DTO type and the base constructor differ.
        /// </summary>
        public IssueLastCommentIsInternalEntryConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            this.Value = JsonConvert.DeserializeObject<IssueLastCommentIsInternalEntryConditionParamsVM>(condition.RightOperandValue).Value;

        }
        /// <summary>
        /// Same JSON read as the other two constructors, for a workflow condition.
        /// </summary>
        public IssueLastCommentIsInternalEntryConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            this.Value = JsonConvert.DeserializeObject<IssueLastCommentIsInternalEntryConditionParamsVM>(condition.RightOperandValue).Value;
        }

        #region RuleCondition
        /// <summary>
        /// RuleId must already hold a value, because it is read through .Value.
        /// </summary>
        public CreateIssueLastCommentIsInternalEntryRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueLastCommentIsInternalEntryRuleConditionCommand()
            {
                RuleId = this.RuleId.Value,
                Value = this.Value,
            };
        }
        /// <summary>
        /// Carries only Value, with no rule id.
        /// </summary>
        public UpdateIssueLastCommentIsInternalEntryConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueLastCommentIsInternalEntryConditionCommand()
            {
                Value = this.Value,
            };
        }
        #endregion RuleCondition

        #region SLACondition
        /// <summary>
        /// Both SLAConditionActionTypeId and SLADefinitionId must hold values. The action type id
        /// is cast to SLAConditionActionType with no range check, so a number outside the enum
        /// passes through unchanged.
        /// </summary>
        public CreateIssueLastCommentIsInternalEntrySLAConditionCommand GetCreateSLAConditionCommand()
        {
            return new CreateIssueLastCommentIsInternalEntrySLAConditionCommand
            {
                ActionType = (SLAConditionActionType)this.SLAConditionActionTypeId.Value,
                SLADefinitionId = this.SLADefinitionId.Value,
                Value = this.Value,
            };
        }
        /// <summary>
        /// Carries only Value: it has no action type and no SLA definition id.
        /// </summary>
        public UpdateIssueLastCommentIsInternalEntrySLAConditionCommand GetUpdateSLAConditionCommand()
        {
            return new UpdateIssueLastCommentIsInternalEntrySLAConditionCommand()
            {
                Value = this.Value,
            };
        }
        #endregion SLACondition


        #region WorkflowCondition
        /// <summary>
        /// WorkflowId must already hold a value, because it is read through .Value.
        /// </summary>
        public CreateIssueLastCommentIsInternalEntryWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueLastCommentIsInternalEntryWorkflowConditionCommand
            {
                WorkflowId = this.WorkflowId.Value,
                Value = this.Value,
            };
        }
        /// <summary>
        /// Carries only Value, with no workflow id.
        /// </summary>
        public UpdateIssueLastCommentIsInternalEntryWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueLastCommentIsInternalEntryWorkflowConditionCommand()
            {
                Value = this.Value,
            };
        }
        #endregion WorkflowCondition
    }
}
