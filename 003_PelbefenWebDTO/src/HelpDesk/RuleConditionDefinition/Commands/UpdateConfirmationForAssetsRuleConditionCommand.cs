/*
 * Update payload that adds a required confirmation asset state string and an optional field name
 * to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateConfirmationForAssetsRuleConditionCommand : UpdateConditionCommand {

        /// <summary>
        /// For strings, Required also rejects empty and whitespace-only values.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string ConfirmationAssetState { get; set; }

        public string FieldName { get; set; }
    }
}
