/*
 * Marks the confirm-ticket rule action, which carries no settings; ActionType identifies it and
 * FromJson restores an instance from stored JSON.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class ConfirmIssueParamsVM : BaseRuleActionParamsVM
{
    public override int ActionType
    {
        get { return (int)RuleActionTypeEnum.ConfirmTicket; }
    }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return JsonConvert.DeserializeObject<ConfirmIssueParamsVM>(value);
    }
}
