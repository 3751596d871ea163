/*
 * Holds the settings for a rule action that changes the state of assets related to an issue: the
 * target asset state and an integer scope value. Both must be supplied.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class SetIssueRelatedAssetsStateParamsVM : BaseRuleActionParamsVM
{
    [Display(Name = "Asset state")]
    [Required(ErrorMessage = "Asset state is required!")]
    public Guid? AssetStateId { get; set; }
    /// <summary>
    /// Kept as int? so an unset scope stays null and Required can reject it.
    /// </summary>
    [Display(Name = "Assets scope")]
    [Required(ErrorMessage = "Assets scope is required!")]
    public int? AssetsScope { get; set; }

    public override int ActionType => (int)RuleActionTypeEnum.SetIssueRelatedAssetsState;

    public override BaseRuleActionParamsVM FromJson(string value) => JsonConvert.DeserializeObject<SetIssueRelatedAssetsStateParamsVM>(value);
}
