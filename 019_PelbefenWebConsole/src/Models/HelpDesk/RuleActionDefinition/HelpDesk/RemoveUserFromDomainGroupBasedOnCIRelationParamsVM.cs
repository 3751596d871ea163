/*
 * Holds the settings for a rule action that removes a user from a domain group reached through a
 * configuration item relation. The settings are the domain controller, the person from the issue
 * in context, the parent and child CI types, the relation type and the Windows credentials. All
 * six fields are nullable yet marked Required. An unfilled form therefore fails validation with
 * the listed messages instead of posting default values.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class RemoveUserFromDomainGroupBasedOnCIRelationParamsVM : BaseRuleActionParamsVM
{
    [Display(Name = "Domain controller")]
    [Required(ErrorMessage = "Domain controller is required!")]
    public Guid? DomainControllerId { get; set; }
    [Display(Name = "Person assign to issue in context")]
    [Required(ErrorMessage = "Person is required!")]
    public int? PersonAssignToIssueInContext { get; set; }
    [Display(Name = "Parent configuration item type")]
    [Required(ErrorMessage = "Parent configuration item type is required!")]
    public Guid? ParentConfigurationItemTypeId { get; set; }
    [Display(Name = "Configuration item relation type")]
    [Required(ErrorMessage = "Configuration item relation type is required!")]
    public Guid? ConfigurationItemRelationTypeId { get; set; }
    [Display(Name = "Child configuration item type")]
    [Required(ErrorMessage = "Child configuration item type is required!")]
    public Guid? ChildConfigurationItemTypeId { get; set; }
    [Display(Name = "Credentials")]
    [Required(ErrorMessage = "Credentials are required!")]

    public Guid? CredentialWindowsId { get; set; }

    public override int ActionType => (int)RuleActionTypeEnum.RemoveUserFromDomainGroupBasedOnCIRelation;

    public override BaseRuleActionParamsVM FromJson(string value) => JsonConvert.DeserializeObject<RemoveUserFromDomainGroupBasedOnCIRelationParamsVM>(value);
}
