/*
 * Holds the settings of the rule action that assigns assets to a ticket: an optional asset type
 * and the required list of asset ids. FromJson rebuilds it from stored JSON.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;


namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class AssignAssetsToIssueParamsVM : BaseRuleActionParamsVM
{
    [Display(Name = "Asset type")]
    public Guid? AssetTypeId { get; set; }

    /// <summary>
    /// [Required] fails only when the list is null, so an empty selection passes this check.
    /// </summary>
    [Display(Name = "Assets")]
    [Required(ErrorMessage = "No asset has been selected!")]
    public List<Guid> AssetIds { get; set; }

    public override int ActionType
    {
        get { return (int)RuleActionTypeEnum.AssignAssetsToTicket; }
    }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return JsonConvert.DeserializeObject<AssignAssetsToIssueParamsVM>(value);
    }
}
