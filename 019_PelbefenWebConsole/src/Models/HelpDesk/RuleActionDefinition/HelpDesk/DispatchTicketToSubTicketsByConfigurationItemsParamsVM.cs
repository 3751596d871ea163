/*
 * A parameter model with no fields of its own: it only reports its action type and rebuilds itself
 * from JSON.
 */
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class DispatchTicketToSubTicketsByConfigurationItemsParamsVM : BaseRuleActionParamsVM
{
    public override int ActionType => 126;

    /// <summary>
    /// Returns a new instance and leaves the one it is called on unchanged.
    /// </summary>
    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return Newtonsoft.Json.JsonConvert.DeserializeObject<DispatchTicketToSubTicketsByConfigurationItemsParamsVM>(value)!;
    }
}
