/*
 * Parameters naming a base issue type and the attributes to inherit from it, rebuilt from JSON by
 * FromJson.
 */
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class InheritIssueAttributesParamsVM : BaseRuleActionParamsVM
{
    /// <summary>
    /// Non-nullable and unvalidated, so it reads as 0 when the JSON omits it.
    /// </summary>
    [Display(Name = "Base issue type")]
    public int BaseIssueType { get; set; }

    public override int ActionType => 164;

    /// <summary>
    /// Stays null, not empty, when the JSON has no such list.
    /// </summary>
    [Display(Name = "Inherited attributes")]
    public List<InheritedAttribute>? InheritedAttributes { get; set; }
    public override InheritIssueAttributesParamsVM FromJson(string value)
    {
        return Newtonsoft.Json.JsonConvert.DeserializeObject<InheritIssueAttributesParamsVM>(value)!;
    }
}
