/*
 * Carries a field name for the IssueHasStageActionsTobeProcessed condition and turns it into a
 * create or update command for a rule.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueHasStageActionsTobeProcessedParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Has no validation attribute, so it may be null or empty when a command is built from it.
        /// </summary>
        public string FieldName { get; set; }
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueHasStageActionsTobeProcessed;

        public IssueHasStageActionsTobeProcessedParamsVM()
        {

        }
        public IssueHasStageActionsTobeProcessedParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Unlike the JSON-backed condition types, this one takes its value straight from
            // LeftOperandValue, so nothing is parsed here and RightOperandValue is not read.
            FieldName = condition.LeftOperandValue;
        }
        public CreateIssueHasStageActionsTobeProcessedRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // Needs RuleId to hold a value. The update command leaves the id out and sends
            // FieldName only.
            return new CreateIssueHasStageActionsTobeProcessedRuleConditionCommand()
            {
                RuleId = RuleId.Value,
                FieldName = FieldName
            };
        }
        public UpdateIssueHasStageActionsTobeProcessedConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueHasStageActionsTobeProcessedConditionCommand()
            {
                FieldName = FieldName
            };
        }
    }
}
