/*
 * A parameterless action: it names the action type for removing observers from a ticket and
 * restores an instance of its own type from JSON.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class RemoveObserversFromIssueParamsVM : BaseRuleActionParamsVM
{
    public override int ActionType => (int)RuleActionTypeEnum.RemoveObserversFromTicket;

    public override BaseRuleActionParamsVM FromJson(string value) => JsonConvert.DeserializeObject<RemoveObserversFromIssueParamsVM>(value);
}
