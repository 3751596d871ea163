/*
 * Update payload that adds a required field name, a required searched phrase and a
 * semicolon-separation flag to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueTextFieldConditionCommand : UpdateConditionCommand {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        /// <summary>
        /// Unlike in UpdateIssueLastCommentConditionCommand, the phrase here is required, so an
        /// empty or whitespace value fails.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string SearchedPhrase { get; set; }

        public bool ValuesSeparatedSemicolons { get; set; }
    }
}
