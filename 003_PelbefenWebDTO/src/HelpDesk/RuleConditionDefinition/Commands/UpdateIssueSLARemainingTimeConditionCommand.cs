/*
 * Update payload that adds a required field name and an integer threshold value to the shared
 * condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueSLARemainingTimeConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// Null, empty and whitespace-only field names fail Required.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public int ThresholdValue { get; set; }
    }
}
