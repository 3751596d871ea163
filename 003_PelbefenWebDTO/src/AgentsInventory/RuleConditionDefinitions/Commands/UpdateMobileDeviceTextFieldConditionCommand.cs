/*
 * Carries an update to a rule condition that matches a mobile device text field against a phrase.
 * Both strings are required, and the {0} in each error message becomes the property's display
 * name.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.RuleConditionDefinitions.Commands;

public class UpdateMobileDeviceTextFieldConditionCommand : UpdateConditionCommand
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public string FieldName { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public string SearchedPhrase { get; set; }
}
