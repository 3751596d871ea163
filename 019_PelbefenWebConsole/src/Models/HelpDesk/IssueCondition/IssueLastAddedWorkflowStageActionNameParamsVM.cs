/*
 * Keeps the action name for the IssueLastAddedWorkflowStageActionName condition. The name is read
 * from the JSON in RightOperandValue and written into rule create or update commands.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueLastAddedWorkflowStageActionNameParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastAddedWorkflowStageActionName;

        /// <summary>
        /// With the default Required settings, a null, empty or whitespace-only name fails model
        /// validation with this message.
        /// </summary>
        [Required(ErrorMessage = "Action name is required!")]
        public string ActionName { get; set; }

        public IssueLastAddedWorkflowStageActionNameParamsVM()
        {

        }

        public IssueLastAddedWorkflowStageActionNameParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Expects JSON such as {"ActionName":"x"}. If the key is missing, ActionName stays
            // null, because the property has no initializer.
            ActionName = JsonConvert.DeserializeObject<IssueLastAddedWorkflowStageActionNameParamsVM>(condition.RightOperandValue).ActionName;
        }

        public CreateIssueLastAddedStageActionNameRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId must hold a value; the update command sends only ActionName.
            return new CreateIssueLastAddedStageActionNameRuleConditionCommand()
            {
                RuleId = RuleId.Value,
                ActionName = ActionName
            };
        }

        public UpdateIssueLastAddedStageActionNameConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueLastAddedStageActionNameConditionCommand()
            {
                ActionName = ActionName
            };
        }
    }
}
