/*
 * Holds the single boolean of an issue-create-type condition and moves it between stored rule or
 * workflow condition DTOs and the commands that create or update those conditions. The DTO
 * constructors read the boolean from the JSON in RightOperandValue, and the four builders copy it
 * back out, adding RuleId or WorkflowId only on create.
 */
using Newtonsoft.Json;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueCreateTypeConditionParamsVM : BaseConditionParamsVM
    {
        public bool Value { get; set; }

        public override int ConditionType => (int)RuleConditionType.IssueCreateType;
        public IssueCreateTypeConditionParamsVM() : base()
        {
        }

        public IssueCreateTypeConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // The JSON is parsed into this same type. A payload like {"Value":true} yields true, a
            // payload without Value leaves the default false, and the literal null gives a null
            // object whose dereference throws.
            Value = JsonConvert.DeserializeObject<IssueCreateTypeConditionParamsVM>(condition.RightOperandValue).Value;
        }

        public IssueCreateTypeConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            Value = JsonConvert.DeserializeObject<IssueCreateTypeConditionParamsVM>(condition.RightOperandValue).Value;
        }

        /// <summary>
        /// RuleId is nullable, so reading .Value throws InvalidOperationException when no rule id
        /// has been set.
        /// </summary>
        public CreateIssueCreateTypeRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueCreateTypeRuleConditionCommand()
            {
                RuleId = RuleId.Value,
                Value = Value,
            };
        }

        public UpdateIssueCreateTypeConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueCreateTypeConditionCommand()
            {
                Value = Value,
            };
        }

        public CreateIssueCreateTypeWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueCreateTypeWorkflowConditionCommand()
            {
                WorkflowId = WorkflowId.Value,
                Value = Value,
            };
        }

        public UpdateIssueCreateTypeWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueCreateTypeWorkflowConditionCommand()
            {
                Value = Value,
            };
        }
    }
}
