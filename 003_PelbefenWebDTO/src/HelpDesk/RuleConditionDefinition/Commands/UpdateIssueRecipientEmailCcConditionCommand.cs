/*
 * Update payload that adds a required Cc recipient emails string to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueRecipientEmailCcConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// The emails are held as one string. A null, empty or whitespace value fails.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string RecipientEmailsCc { get; set; }
    }
}
