/*
 * Keeps the ids of the workflow stage actions chosen for the IssueLastCalledWorkflowStageAction
 * condition. The ids are parsed from the JSON in RightOperandValue and sent in rule create or
 * update commands.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueLastCalledWorkflowStageActionParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCalledWorkflowStageAction;

        /// <summary>
        /// Has no Required attribute, so a null or empty list passes model validation and reaches
        /// the commands unchanged.
        /// </summary>
        [Display(Name = "Workflow stage actions")]
        public List<Guid> WorkFlowStageActionIds { get; set; }

        public IssueLastCalledWorkflowStageActionParamsVM()
        {

        }

        public IssueLastCalledWorkflowStageActionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // The JSON is parsed as this type, so it needs a WorkFlowStageActionIds key. A missing
            // key leaves the list null, and a JSON null makes this line throw.
            WorkFlowStageActionIds = JsonConvert.DeserializeObject<IssueLastCalledWorkflowStageActionParamsVM>(condition.RightOperandValue).WorkFlowStageActionIds;
        }

        public CreateIssueLastCalledStageActionRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId must hold a value; the update command omits the id and sends the list alone.
            return new CreateIssueLastCalledStageActionRuleConditionCommand()
            {
                RuleId = RuleId.Value,
                WorkFlowStageActionIds = WorkFlowStageActionIds
            };
        }

        public UpdateIssueLastCalledStageActionConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueLastCalledStageActionConditionCommand()
            {
                WorkFlowStageActionIds = WorkFlowStageActionIds
            };
        }
    }
}
