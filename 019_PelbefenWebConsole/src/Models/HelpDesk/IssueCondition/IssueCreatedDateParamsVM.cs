/*
 * Carries an issue-created-date condition (field name, operator and a TimeSpan threshold) between
 * stored rule or workflow condition DTOs and the rule and workflow create and update commands. The
 * DTO constructors take the operator and field name straight from the DTO and parse only the
 * threshold from the RightOperandValue JSON. The builders copy all three back, adding RuleId or
 * WorkflowId only on create.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueCreatedDateParamsVM : BaseConditionParamsVM
    {
        public string FieldName { get; set; }

        public TimeSpan ThresholdTimeValue { get; set; }

        public override int ConditionType => (int)RuleConditionType.IssueCreatedDate;

        /// <summary>
        /// A new condition defaults its field to "CreatedTime", while the DTO constructors take
        /// whatever LeftOperandValue holds.
        /// </summary>
        public IssueCreatedDateParamsVM() : base()
        {
            FieldName = "CreatedTime";
        }

        public IssueCreatedDateParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            Operator = condition.Operator;
            FieldName = condition.LeftOperandValue;
            // Json.NET reads a TimeSpan from a string such as "01:30:00", which gives 90 minutes,
            // and an absent key leaves TimeSpan.Zero. Deserializing also runs the parameterless
            // constructor, but its FieldName default is discarded because only the threshold is
            // kept.
            ThresholdTimeValue = JsonConvert.DeserializeObject<IssueCreatedDateParamsVM>(condition.RightOperandValue).ThresholdTimeValue;
        }

        public IssueCreatedDateParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            Operator = condition.Operator;
            FieldName = condition.LeftOperandValue;
            ThresholdTimeValue = JsonConvert.DeserializeObject<IssueCreatedDateParamsVM>(condition.RightOperandValue).ThresholdTimeValue;
        }

        /// <summary>
        /// Reading RuleId.Value throws when RuleId is null, so the rule id must be set before
        /// building a create command.
        /// </summary>
        public CreateIssueCreatedDateRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueCreatedDateRuleConditionCommand()
            {
                FieldName = FieldName,
                Operator = Operator,
                ThresholdTimeValue = ThresholdTimeValue,
                RuleId = RuleId.Value
            };
        }

        public UpdateIssueCreatedDateConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueCreatedDateConditionCommand()
            {
                FieldName = FieldName,
                Operator = Operator,
                ThresholdTimeValue = ThresholdTimeValue,
            };
        }

        /// <summary>
        /// WorkflowId.Value likewise throws if no workflow id has been assigned.
        /// </summary>
        public CreateIssueCreatedDateWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueCreatedDateWorkflowConditionCommand()
            {
                FieldName = FieldName,
                Operator = Operator,
                ThresholdTimeValue = ThresholdTimeValue,
                WorkflowId = WorkflowId.Value,
            };
        }

        public UpdateIssueCreatedDateWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueCreatedDateWorkflowConditionCommand()
            {
                Operator = Operator,
                FieldName = FieldName,
                ThresholdTimeValue = ThresholdTimeValue,
            };
        }
    }
}
