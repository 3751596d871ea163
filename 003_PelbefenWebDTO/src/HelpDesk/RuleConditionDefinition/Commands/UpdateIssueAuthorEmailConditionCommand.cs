/*
 * Update payload that adds a required author emails string to the shared condition fields.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueAuthorEmailConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// The emails are held as one string, not a list. An empty or whitespace value fails
        /// Required.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string AuthorEmails { get; set;}
    }
}
