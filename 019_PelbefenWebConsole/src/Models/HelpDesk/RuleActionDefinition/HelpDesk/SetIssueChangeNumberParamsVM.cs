/*
 * Holds the mask used by the rule action that sets an issue's change number, and reads and writes
 * itself as JSON.
 */
using Pelbefen.Shared;
using Microsoft.AspNetCore.Authentication;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;


public class SetIssueChangeNumberParamsVM : BaseRuleActionParamsVM
{
    public SetIssueChangeNumberParamsVM() { }

    public override int ActionType => (int)RuleActionTypeEnum.SetIssueChangeNumber;

    [Display(Name = "Mask")]
    public string? Mask { get; set; }

    public override SetIssueChangeNumberParamsVM FromJson(string value)
    {
        return JsonConvert.DeserializeObject<SetIssueChangeNumberParamsVM>(value);
    }

    /// <summary>
    /// Serializes this instance directly with Newtonsoft defaults rather than through base.ToJson.
    /// Every public property goes into the output, the read-only ActionType included.
    /// </summary>
    public override string ToJson()
    {
        return JsonConvert.SerializeObject(this);
    }
}
