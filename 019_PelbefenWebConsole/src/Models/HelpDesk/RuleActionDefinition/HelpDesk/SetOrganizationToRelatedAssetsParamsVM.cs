/*
 * Holds the settings for a rule action that assigns organizations to assets related to an issue:
 * an optional list of organization ids and a flag for the reporter's organization.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class SetOrganizationToRelatedAssetsParamsVM : BaseRuleActionParamsVM
{
    public override int ActionType => (int)RuleActionTypeEnum.SetOrganizationToRelatedAssets;

    [Display(Name = "Organizations")]
    public List<Guid>? OrganizationIds { get; set; }
    /// <summary>
    /// A plain bool defaults to false, so JSON without this key leaves the reporter organization
    /// unselected.
    /// </summary>
    [Display(Name = "Reporter organization")]
    public bool ReporterOrganization { get; set; }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        var result = JsonConvert.DeserializeObject<SetOrganizationToRelatedAssetsParamsVM>(value);
        return result;
    }

    public override string ToJson()
    {
        return JsonConvert.SerializeObject(this);
    }
}
