/*
 * Marks the cancel-issue rule action, which takes no settings; ActionType identifies it and
 * FromJson restores an instance from stored JSON.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class CancelIssueParamsVM : BaseRuleActionParamsVM
{
    public override int ActionType
    {
        get { return (int)RuleActionTypeEnum.CancelIssue; }
    }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return JsonConvert.DeserializeObject<CancelIssueParamsVM>(value);
    }
}
