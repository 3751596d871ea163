/*
 * Update payload that adds a boolean Value to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueBitAttributeConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// Value is false on a new instance.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public bool Value { get; set; }
    }
}
