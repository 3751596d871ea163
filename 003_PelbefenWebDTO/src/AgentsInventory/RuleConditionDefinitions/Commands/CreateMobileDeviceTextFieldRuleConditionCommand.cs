using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.RuleConditionDefinitions.Commands;

/// <summary>
/// Rule condition on a text field of a mobile device (serial number, model, IMEI): true when it contains SearchedPhrase.
/// </summary>
public class CreateMobileDeviceTextFieldRuleConditionCommand : CreateConditionCommand
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid RuleId { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public string FieldName { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public string SearchedPhrase { get; set; }
}
