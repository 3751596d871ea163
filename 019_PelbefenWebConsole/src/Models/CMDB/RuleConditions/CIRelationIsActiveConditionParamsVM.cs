/*
 * View model for a rule condition that checks whether a CI relation is active. It reads the flag
 * from the JSON right operand of a stored condition and writes it into create or update commands.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions.Commands;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;


namespace Pelbefen.Web.Console.Models.CMDB.RuleConditions
{
    public class CIRelationIsActiveConditionParamsVM : BaseConditionParamsVM
    {
        public bool IsActive { get; set; }
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CIRelationIsActive;

        /// <summary>
        /// Left empty, so IsActive keeps its default of false until binding sets it.
        /// </summary>
        public CIRelationIsActiveConditionParamsVM()
        {

        }

        public CIRelationIsActiveConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // The right operand is read as JSON of this same type, e.g. {"IsActive":true}; only
            // IsActive is taken, and JSON null would make this line throw.
            IsActive = Newtonsoft.Json.JsonConvert.DeserializeObject<CIRelationIsActiveConditionParamsVM>(condition.RightOperandValue).IsActive;
        }

        public CreateCIRelationIsActiveConditionCommand GetCreateRuleConditionCommand()
        {
            var command = new CreateCIRelationIsActiveConditionCommand
            {
                RuleId = RuleId.Value,
                IsActive = IsActive,
            };

            return command;
        }

        public UpdateCIRelationIsActiveConditionCommand GetUpdateRuleConditionCommand()
        {
            // The update command holds only the flag, with no rule id.
            var command = new UpdateCIRelationIsActiveConditionCommand
            {
                IsActive = IsActive,
            };

            return command;
        }
    }
}
