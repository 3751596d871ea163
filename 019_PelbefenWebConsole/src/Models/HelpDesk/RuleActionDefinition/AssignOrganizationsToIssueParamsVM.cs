/*
 * Holds the organization ids for the rule action that assigns organizations to a ticket; FromJson
 * restores them from stored JSON.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class AssignOrganizationsToIssueParamsVM : BaseRuleActionParamsVM
{
    /// <summary>
    /// [Required] rejects only a null list, so an empty selection still passes validation.
    /// </summary>
    [Display(Name = "Organizations")]
    [Required(ErrorMessage = "No organization has been selected!")]
    public List<Guid> OrganizationIds { get; set; }

    public override int ActionType
    {
        get { return (int)RuleActionTypeEnum.AssignOrganizationsToTicket; }
    }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return JsonConvert.DeserializeObject<AssignOrganizationsToIssueParamsVM>(value);
    }
}
