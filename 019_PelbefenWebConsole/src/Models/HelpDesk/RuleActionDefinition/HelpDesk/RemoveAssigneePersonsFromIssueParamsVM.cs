/*
 * A parameter model without fields that only states its action type and restores itself from JSON.
 */
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class RemoveAssigneePersonsFromIssueParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 118;

        /// <summary>
        /// Produces a fresh instance; the caller's instance is not changed.
        /// </summary>
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<RemoveAssigneePersonsFromIssueParamsVM>(value)!;
        }
    }
}
