/*
 * Holds the settings for a rule action that sets a dictionary attribute on an issue: which
 * attribute, and which dictionary value, stored as a string.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class SetIssueDictionaryAttributeValueParamsVM : BaseRuleActionParamsVM
{
    /// <summary>
    /// With no Display attribute, generated labels use the property name.
    /// </summary>
    [Required(ErrorMessage = "Attribute is required!")]
    public Guid? AttributeId { get; set; }

    [Required(ErrorMessage = "Dictionary value is required!")]
    public string? DictionaryValue { get; set; }
    public override int ActionType => (int)RuleActionTypeEnum.SetIssueDictionaryAttributeValue;

    public override BaseRuleActionParamsVM FromJson(string value) => JsonConvert.DeserializeObject<SetIssueDictionaryAttributeValueParamsVM>(value);
}
