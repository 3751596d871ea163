/*
 * Update payload that adds a required last comment author email string to the shared condition
 * fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueLastCommentAuthorEmailRuleConditionCommand : UpdateConditionCommand {

        /// <summary>
        /// Only presence is checked: null, empty and whitespace values fail.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string LastCommentAuthorEmail { get; set; }
    }
}
