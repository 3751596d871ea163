/*
 * Holds the settings for a rule action that removes a user from a domain group: the domain
 * controller to contact, and the issue-related person kept as a string.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class RemoveUserFromDomainGroupParamsVM : BaseRuleActionParamsVM
{
    [Display(Name = "Domain controller")]
    [Required(ErrorMessage = "Domain controller is required!")]
    public Guid? DomainControllerId { get; set; }
    /// <summary>
    /// Required rejects null, and for a string it also rejects an empty or whitespace-only value by
    /// default.
    /// </summary>
    [Display(Name = "Related person with issue in context")]
    [Required(ErrorMessage = "Person is required!")]
    public string? IssueRelatedPerson { get; set; }

    public override int ActionType => (int)RuleActionTypeEnum.RemoveUserFromDomainGroup;

    public override BaseRuleActionParamsVM FromJson(string value) => JsonConvert.DeserializeObject<RemoveUserFromDomainGroupParamsVM>(value);
}
