/*
 * Update command on UpdateConditionCommand that holds a required field name and a boolean Value
 * for an asset bit attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class UpdateAssetBitAttributeRuleConditionCommand : UpdateConditionCommand
    {
        /// <summary>
        /// Required turns away null, empty or whitespace-only field names.
        /// </summary>
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public string FieldName { get; set; }

        public bool Value { get; set; }
    }
}
