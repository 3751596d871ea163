/*
 * Holds the boolean of an all-task-templates-done issue condition and moves it between rule or
 * workflow condition DTOs and commands. Each DTO constructor parses the RightOperandValue JSON as
 * this class and keeps its Value. The Get methods copy Value into create commands, which also need
 * RuleId or WorkflowId, or into update commands, which carry Value alone.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueAllTaskTemplatesDoneConditionParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType => (int)RuleConditionType.IssueAllTaskTemplatesDone;

        /// <summary>
        /// The true default also applies while parsing, so a right operand of {} gives true and
        /// only {"Value":false} gives false.
        /// </summary>
        public bool Value { get; set; } = true;

        public IssueAllTaskTemplatesDoneConditionParamsVM()
        {
        }

        public IssueAllTaskTemplatesDoneConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            this.Value = JsonConvert.DeserializeObject<IssueAllTaskTemplatesDoneConditionParamsVM>(condition.RightOperandValue).Value;

        }

        /// <summary>
        /// Parses the same way as the rule constructor, with the same true default.
        /// </summary>
        public IssueAllTaskTemplatesDoneConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            this.Value = JsonConvert.DeserializeObject<IssueAllTaskTemplatesDoneConditionParamsVM>(condition.RightOperandValue).Value;
        }



        /// <summary>
        /// Throws if RuleId is null.
        /// </summary>
        public CreateIssueAllTaskTemplatesDoneRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueAllTaskTemplatesDoneRuleConditionCommand()
            {
                Value = this.Value,
                RuleId = this.RuleId.Value
            };

        }

        public UpdateIssueAllTaskTemplatesDoneRuleConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueAllTaskTemplatesDoneRuleConditionCommand()
            {
                Value = this.Value
            };
        }

        /// <summary>
        /// Throws if WorkflowId is null.
        /// </summary>
        public CreateIssueAllTaskTemplatesDoneWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueAllTaskTemplatesDoneWorkflowConditionCommand()
            {
                Value = this.Value,
                WorkflowId = this.WorkflowId.Value
            };
        }

        public UpdateIssueAllTaskTemplatesDoneWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueAllTaskTemplatesDoneWorkflowConditionCommand()
            {
                Value = this.Value
            };
        }
    }
}
