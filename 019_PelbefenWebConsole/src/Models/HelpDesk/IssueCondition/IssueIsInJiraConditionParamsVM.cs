/*
 * Stores the true/false setting of the IssueIsInJira condition for rules only. The setting is
 * loaded from the JSON in RightOperandValue and sent back through a create or update rule command.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueIsInJiraConditionParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueIsInJira;

        /// <summary>
        /// True by default, and that default also survives parsing JSON that has no Value key.
        /// </summary>
        public bool Value { get; set; } = true;

        public IssueIsInJiraConditionParamsVM()
        {

        }

        public IssueIsInJiraConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            Value = JsonConvert.DeserializeObject<IssueIsInJiraConditionParamsVM>(condition.RightOperandValue).Value;
        }

        public CreateIssueIsInJiraRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // Requires RuleId to hold a value; the update command sends Value alone.
            return new CreateIssueIsInJiraRuleConditionCommand()
            {
                RuleId = RuleId.Value,
                Value = Value
            };
        }

        public UpdateIssueIsInJiraRuleConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueIsInJiraRuleConditionCommand()
            {
                Value = Value
            };
        }
    }
}
