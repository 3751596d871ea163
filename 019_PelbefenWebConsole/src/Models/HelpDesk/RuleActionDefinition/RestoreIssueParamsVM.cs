/*
 * Settings for the restore-issue rule action. It adds no fields to the base class, so FromJson
 * only fixes the concrete type.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class RestoreIssueParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.RestoreIssue;

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<RestoreIssueParamsVM>(value);
        }
    }
}
