/*
 * Condition command that looks for a phrase in a named issue field. Both strings must be
 * non-blank, and ValuesSeparatedSemicolons is a flag that defaults to false.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueTextFieldConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string SearchedPhrase { get; set; }

        public bool ValuesSeparatedSemicolons { get; set; }
    }
}
