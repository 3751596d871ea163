/*
 * Holds the workflow stage id for the rule action that moves an issue to a workflow stage.
 * FromJson returns the concrete type through a covariant override, and ToJson serializes the
 * instance directly with Newtonsoft defaults.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class SetWorkflowStageVM : BaseRuleActionParamsVM
{
    public override int ActionType => (int)RuleActionTypeEnum.SetWorkflowStage;

    [Display(Name = "Workflow stage")]
    public Guid IssueWorkflowStageId { get; set; }

    public override SetWorkflowStageVM FromJson(string value)
    {
        var result = JsonConvert.DeserializeObject<SetWorkflowStageVM>(value);
        return result;
    }

    public override string ToJson()
    {
        return JsonConvert.SerializeObject(this);
    }
}
