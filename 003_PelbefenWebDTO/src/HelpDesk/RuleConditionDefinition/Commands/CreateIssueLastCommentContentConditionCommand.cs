/*
 * Condition create command holding a searched phrase and a flag for semicolon-separated values.
 */
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueLastCommentContentConditionCommand : CreateConditionCommand
    {
        /// <summary>
        /// Required turns away null or blank phrases.
        /// </summary>
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public string SearchedPhrase { get; set; }
        public bool ValuesSeparatedSemicolons { get; set; }
    }
}
