/*
 * Update payload that adds a required searched phrase and a semicolon-separation flag to the
 * shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueLastCommentContentConditionCommand : UpdateConditionCommand {

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string SearchedPhrase { get; set; }

        /// <summary>
        /// This flag is false on a new instance.
        /// </summary>
        public bool ValuesSeparatedSemicolons { get; set; }

    }
}
