/*
 * Update payload that adds a required recipient emails string to the shared condition fields.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueRecipientEmailConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// The emails are held as one string. A null, empty or whitespace value fails.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string RecipientEmails { get; set; }
    }
}
