/*
 * Maps an assignee-group condition between the console's edit forms and help desk commands for
 * three owners: rules, workflows and SLA definitions. Each owner has a constructor that lets the
 * base class read the shared DTO values first. Each constructor then recovers the group ids and
 * the not-assigned flag from the JSON right operand. Each owner also has a create and an update
 * command builder. Create commands need the owner's id to be set, while update commands copy only
 * the group list and the flag.
 */
using Newtonsoft.Json;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueAssigneeGroupConditionParamsVM : BaseConditionParamsVM
    {

        /// <summary>
        /// Only a display label is set, with no Required attribute, so model validation accepts a
        /// null or empty list.
        /// </summary>
        [Display(Name = "Assignee group")]
        public List<Guid> UserAssigneeGroupIds { get; set; }

        /// <summary>
        /// Defaults to false when the form post or stored JSON omits it.
        /// </summary>
        public Boolean IsNotAssigned { get; set; } = false;

        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAssigneeGroup;


        public IssueAssigneeGroupConditionParamsVM()
        { }

        public IssueAssigneeGroupConditionParamsVM(RuleConditionDefinitionDto condition): base(condition)
        {
            // Parses the same JSON string twice, once per property. For example,
            // {"UserAssigneeGroupIds":[...],"IsNotAssigned":false} yields that list and false. Any
            // other keys in the JSON land on the throwaway objects and are dropped.
            this.UserAssigneeGroupIds = JsonConvert.DeserializeObject<IssueAssigneeGroupConditionParamsVM>(condition.RightOperandValue).UserAssigneeGroupIds;
            this.IsNotAssigned = JsonConvert.DeserializeObject<IssueAssigneeGroupConditionParamsVM>(condition.RightOperandValue).IsNotAssigned;
        }

        public IssueAssigneeGroupConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            this.UserAssigneeGroupIds = JsonConvert.DeserializeObject<IssueAssigneeGroupConditionParamsVM>(condition.RightOperandValue).UserAssigneeGroupIds;
            this.IsNotAssigned = JsonConvert.DeserializeObject<IssueAssigneeGroupConditionParamsVM>(condition.RightOperandValue).IsNotAssigned;
        }

        /// <summary>
        /// SLA conditions use the same right-operand JSON layout as rule and workflow conditions.
        /// </summary>
        public IssueAssigneeGroupConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            this.UserAssigneeGroupIds = JsonConvert.DeserializeObject<IssueAssigneeGroupConditionParamsVM>(condition.RightOperandValue).UserAssigneeGroupIds;
            this.IsNotAssigned = JsonConvert.DeserializeObject<IssueAssigneeGroupConditionParamsVM>(condition.RightOperandValue).IsNotAssigned;
        }

        /// <summary>
        /// RuleId must hold a value before this is called, since its Value is read.
        /// </summary>
        public CreateIssueAssigneeGroupRuleConditionCommand GetCreateRuleConditionCommand()
        {
            CreateIssueAssigneeGroupRuleConditionCommand command = new CreateIssueAssigneeGroupRuleConditionCommand
            {
                RuleId = this.RuleId.Value,
                UserAssigneeGroupIds = this.UserAssigneeGroupIds,
                IsNotAssigned = this.IsNotAssigned
            };

            return command;
        }

        /// <summary>
        /// Unlike create, no rule id is copied; only the group list and flag go into the command.
        /// </summary>
        public UpdateIssueAssigneeGroupConditionCommand GetUpdateRuleConditionCommand()
        {
            UpdateIssueAssigneeGroupConditionCommand command = new UpdateIssueAssigneeGroupConditionCommand
            {
                UserAssigneeGroupIds = this.UserAssigneeGroupIds,
                IsNotAssigned = this.IsNotAssigned
            };

            return command;
        }

        public CreateIssueAssigneeGroupWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            CreateIssueAssigneeGroupWorkflowConditionCommand command = new CreateIssueAssigneeGroupWorkflowConditionCommand
            {
                WorkflowId = this.WorkflowId.Value,
                UserAssigneeGroupIds = this.UserAssigneeGroupIds,
                IsNotAssigned = this.IsNotAssigned
            };

            return command;
        }

        public UpdateIssueAssigneeGroupWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            UpdateIssueAssigneeGroupWorkflowConditionCommand command = new UpdateIssueAssigneeGroupWorkflowConditionCommand
            {
                UserAssigneeGroupIds = this.UserAssigneeGroupIds,
                IsNotAssigned = this.IsNotAssigned
            };

            return command;
        }

        /// <summary>
        /// SLADefinitionId and SLAConditionActionTypeId must both hold values. The action type id
        /// is cast straight to SLAConditionActionType, and C# enum casts don't check range, so an
        /// id with no matching member passes through as a raw number.
        /// </summary>
        public CreateIssueAssigneeGroupSLAConditionCommand GetCreateSLAConditionCommand()
        {
            CreateIssueAssigneeGroupSLAConditionCommand command = new CreateIssueAssigneeGroupSLAConditionCommand
            {

                UserAssigneeGroupIds = this.UserAssigneeGroupIds,
                IsNotAssigned = this.IsNotAssigned,
                SLADefinitionId = this.SLADefinitionId.Value,
                ActionType = (SLAConditionActionType)this.SLAConditionActionTypeId.Value
            };

            return command;
        }

        /// <summary>
        /// Carries only the groups and flag; the SLA definition id and action type are not copied.
        /// </summary>
        public UpdateIssueAssigneeGroupSLAConditionCommand GetUpdateSLAConditionCommand()
        {
            UpdateIssueAssigneeGroupSLAConditionCommand command = new UpdateIssueAssigneeGroupSLAConditionCommand
            {
                UserAssigneeGroupIds = this.UserAssigneeGroupIds,
                IsNotAssigned = this.IsNotAssigned
            };

            return command;
        }

    }
}
