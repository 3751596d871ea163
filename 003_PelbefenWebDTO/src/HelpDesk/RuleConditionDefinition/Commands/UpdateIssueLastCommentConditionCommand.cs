/*
 * Update payload that adds a required field name, an optional searched phrase and a
 * semicolon-separation flag to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueLastCommentConditionCommand : UpdateConditionCommand {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        /// <summary>
        /// There is no Required here, so the phrase may be null, unlike FieldName above.
        /// </summary>
        public string SearchedPhrase { get; set; }

        public bool ValuesSeparatedSemicolons { get; set; }
    }
}
