/*
 * Holds the settings of the rule action that assigns configuration items to a ticket and validates
 * them itself. A fixed CI list is needed only when UseCategoryConnectedCIs is off; in that case
 * Validate reports an error on ConfigurationItemIds if the list is null or empty. FromJson
 * restores the settings from stored JSON.
 */
using Pelbefen.Shared;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;


namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class AssignCIsToIssueParamsVM : BaseRuleActionParamsVM, IValidatableObject
{
    [Display(Name = "CI type")]
    public Guid? CITypeId { get; set; }

    [Display(Name = "Configuration items")]
    public List<Guid> ConfigurationItemIds { get; set; }

    [Display(Name = "Use configuration items connected to the category")]
    public bool UseCategoryConnectedCIs { get; set; }

    [Display(Name = "Configuration items issue attribute")]
    public Guid? IssueConfigurationItemAttributeId { get; set; }

    public override int ActionType
    {
        get
        {
            return (int)RuleActionTypeEnum.AssignCIsToTicket;
        }
    }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return JsonConvert.DeserializeObject<AssignCIsToIssueParamsVM>(value);
    }

    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        // The localizer comes from the validation context's services. GetRequiredService throws if
        // no IStringLocalizer for this type is registered.
        var localizer = validationContext.GetRequiredService<IStringLocalizer<AssignCIsToIssueParamsVM>>();

        if (!UseCategoryConnectedCIs)
        {
            if(ConfigurationItemIds is null || !ConfigurationItemIds.Any())
            {
                yield return new ValidationResult(localizer["No CI has been selected!"].Value, new[]
                {
                    nameof(ConfigurationItemIds)
                });
            }
        }
    }
}
