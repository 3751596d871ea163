/*
 * Parameters with no fields of their own, read by FromJson and written by ToJson.
 */
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class JiraIssueAssignPersonParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 147;

        public override JiraIssueAssignPersonParamsVM FromJson(string value)
        {
            var vm = Newtonsoft.Json.JsonConvert.DeserializeObject<JiraIssueAssignPersonParamsVM>(value)!;
            return vm;
        }

        /// <summary>
        /// Serializes this instance through JsonConvert with no settings argument, bypassing the
        /// base ToJson.
        /// </summary>
        public override string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
