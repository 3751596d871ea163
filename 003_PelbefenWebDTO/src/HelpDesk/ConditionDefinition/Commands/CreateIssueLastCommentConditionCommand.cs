/*
 * Condition data with a required FieldName, an optional SearchedPhrase and a
 * ValuesSeparatedSemicolons flag.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueLastCommentConditionCommand
        : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }
        /// <summary>
        /// This is not required, so null passes validation.
        /// </summary>
        public string SearchedPhrase { get; set; }
        /// <summary>
        /// This defaults to false when it is not set.
        /// </summary>
        public bool ValuesSeparatedSemicolons { get; set; }
    }
}
