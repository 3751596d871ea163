/*
 * Holds the settings for a rule action that synchronizes with a domain: the organization and the
 * synchronization configuration to use. Both are required and nullable, so an unchosen value stays
 * null and fails validation.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class SynchronizeWithDomainParamsVM : BaseRuleActionParamsVM
{
    [Display(Name = "Organization")]
    [Required(ErrorMessage = "Organization is required!")]
    public Guid? OrganizationId { get; set; }
    [Display(Name = "Synchronization configuration")]
    [Required(ErrorMessage = "Synchronization configuration is required!")]
    public Guid? SynchronizationConfigurationId { get; set; }

    public override int ActionType => (int)RuleActionTypeEnum.SynchronizeWithDomain;

    public override BaseRuleActionParamsVM FromJson(string value) => JsonConvert.DeserializeObject<SynchronizeWithDomainParamsVM>(value);
}
