/*
 * A parameter model with no fields, which reports its action type and reads itself from JSON.
 */
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class VeltatiaSetIssueLocationParamsVM : BaseRuleActionParamsVM
{
    public override int ActionType => 151;

    /// <summary>
    /// Gives back a new instance, leaving the current one untouched.
    /// </summary>
    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return Newtonsoft.Json.JsonConvert.DeserializeObject<VeltatiaSetIssueLocationParamsVM>(value)!;
    }
}
