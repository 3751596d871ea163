/*
 * Holds the optional organization for a rule action that sets an issue reporter's organization.
 * There is no Required check, so null is accepted.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class SetIssueReporterOrganizationParamsVM : BaseRuleActionParamsVM
{
    [Display(Name = "Organization")]
    public Guid? OrganizationId { get; set; }

    public override int ActionType => (int)RuleActionTypeEnum.SetIssueReporterOrganization;

    public override BaseRuleActionParamsVM FromJson(string value) 
    { 
        // JsonConvert returns null for the JSON literal null, and that null is passed straight
        // back.
        var result = JsonConvert.DeserializeObject<SetIssueReporterOrganizationParamsVM>(value);
        
        return result;
    }
}
