using Newtonsoft.Json;
using Pelbefen.Shared.MHData;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.Var.Operations.StringOperation;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

/// <summary>
/// Action with no settings of its own; only the action type is stored.
/// </summary>
public class TryAssignWorkflowToIssueParamsVM : BaseRuleActionParamsVM
{
    public override int ActionType => (int)RuleActionDefinitionType.TryAssignWorkflowToIssue;

    public override BaseRuleActionParamsVM FromJson(string value) => JsonConvert.DeserializeObject<TryAssignWorkflowToIssueParamsVM>(value);
}
