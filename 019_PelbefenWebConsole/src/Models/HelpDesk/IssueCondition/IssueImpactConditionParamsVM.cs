/*
 * Holds the set of selected issue impact ids for the IssueImpact condition. Three constructors
 * load it from a rule, workflow or form attribute condition DTO by reading the list out of the
 * JSON in RightOperandValue. Four builders place that list into create or update commands for
 * rules or workflows.
 */
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueImpactConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// For a list, Required checks only for null. An empty selection therefore passes
        /// validation, while a missing one fails with the message shown.
        /// </summary>
        [Display(Name = "Impacts")]
        [Required(ErrorMessage = "No impact has been selected!")]
        public List<Guid> IssueImpactIds { get; set; }
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueImpact;

        public IssueImpactConditionParamsVM()
        {

        }
        public IssueImpactConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // The JSON is read as this type, so it must hold an IssueImpactIds array; for example,
            // {"IssueImpactIds":[]} gives an empty list. This property has no initializer, so if
            // the key is absent the list stays null.
            IssueImpactIds = JsonConvert.DeserializeObject<IssueImpactConditionParamsVM>(condition.RightOperandValue).IssueImpactIds;
        }

        public IssueImpactConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            IssueImpactIds = JsonConvert.DeserializeObject<IssueImpactConditionParamsVM>(condition.RightOperandValue).IssueImpactIds;
        }

        public IssueImpactConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
        {
            IssueImpactIds = JsonConvert.DeserializeObject<IssueImpactConditionParamsVM>(condition.RightOperandValue).IssueImpactIds;
        }

        public CreateIssueImpactRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId must hold a value, and the workflow builder below needs WorkflowId in the
            // same way. Both update builders carry only the list.
            return new CreateIssueImpactRuleConditionCommand()
            {
                RuleId = RuleId.Value,
                IssueImpactIds = IssueImpactIds
            };
        }

        public UpdateIssueImpactConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueImpactConditionCommand()
            {
                IssueImpactIds = IssueImpactIds
            };
        }

        public CreateIssueImpactWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueImpactWorkflowConditionCommand()
            {
                WorkflowId = WorkflowId.Value,
                IssueImpactIds = IssueImpactIds
            };
        }

        public UpdateIssueImpactWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueImpactWorkflowConditionCommand()
            {
                IssueImpactIds = IssueImpactIds
            };
        }
    }
}
