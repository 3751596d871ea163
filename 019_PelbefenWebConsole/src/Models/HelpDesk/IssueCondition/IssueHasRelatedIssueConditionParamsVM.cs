/*
 * Holds the single true/false setting of the IssueHasRelatedIssue condition, for either a rule or
 * a workflow. An existing condition is loaded through the constructor that matches its DTO, which
 * reads the setting from the JSON in RightOperandValue. The edited setting then leaves through one
 * of four builders, which wrap it in a create or update command for a rule or a workflow.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueHasRelatedIssueConditionParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueHasRelatedIssue;

        /// <summary>
        /// Starts as true, so a new form shows true. Newtonsoft builds the parsed instance with the
        /// parameterless constructor before filling its properties, so stored JSON without a Value
        /// key also ends up true.
        /// </summary>
        public bool Value { get; set; } = true;

        public IssueHasRelatedIssueConditionParamsVM()
        {

        }

        public IssueHasRelatedIssueConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // RightOperandValue is parsed as this same type, so the stored JSON uses its property
            // names; for example, {"Value":false} gives false. A JSON null makes the call return
            // null, and reading Value then throws.
            Value = JsonConvert.DeserializeObject<IssueHasRelatedIssueConditionParamsVM>(condition.RightOperandValue).Value;
        }

        public IssueHasRelatedIssueConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            Value = JsonConvert.DeserializeObject<IssueHasRelatedIssueConditionParamsVM>(condition.RightOperandValue).Value;
        }

        public CreateIssueHasRelatedIssueRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // Reads RuleId.Value, so RuleId must be set before this is called. The workflow
            // builder needs WorkflowId in the same way, and both update builders send Value alone.
            return new CreateIssueHasRelatedIssueRuleConditionCommand()
            {
                RuleId = RuleId.Value,
                Value = Value
            };
        }

        public UpdateIssueHasRelatedIssueConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueHasRelatedIssueConditionCommand()
            {
                Value = Value
            };
        }

        public CreateIssueHasRelatedIssueWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueHasRelatedIssueWorkflowConditionCommand()
            {
                WorkflowId = WorkflowId.Value,
                Value = Value
            };
        }

        public UpdateIssueHasRelatedIssueWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueHasRelatedIssueWorkflowConditionCommand()
            {
                Value = Value
            };
        }
    }
}
