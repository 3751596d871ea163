/*
 * Maps the author cost center condition between a stored rule condition DTO and create or update
 * rule commands; it has no workflow form. Its only value, the string Values, is stored as JSON in
 * the right operand under the key Values.
 */
using Newtonsoft.Json;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueAuthorCostCenterParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAuthorCostCenter;
        public String Values    { get; set; }

        public IssueAuthorCostCenterParamsVM()
        { }

        /// <summary>
        /// Takes Values from the JSON right operand; if that key is missing, Values stays null.
        /// </summary>
        public IssueAuthorCostCenterParamsVM(RuleConditionDefinitionDto condition): base(condition)
        {
            this.Values = JsonConvert.DeserializeObject<IssueAuthorCostCenterParamsVM>(condition.RightOperandValue).Values;
        }

        /// <summary>
        /// RuleId must hold a value; Values is passed on as the raw string.
        /// </summary>
        public CreateIssueAuthorCCRuleConditionCommand GetCreateRuleConditionCommand()
        {
            CreateIssueAuthorCCRuleConditionCommand command = new CreateIssueAuthorCCRuleConditionCommand
            {
                RuleId = this.RuleId.Value,
                Values = this.Values
            };

            return command;
        }

        /// <summary>
        /// Sends only Values, with no rule id.
        /// </summary>
        public UpdateIssueAuthorCCConditionCommand GetUpdateRuleConditionCommand()
        {
            UpdateIssueAuthorCCConditionCommand command = new UpdateIssueAuthorCCConditionCommand
            {
                Values = Values
            };

            return command;
        }
    }
}
