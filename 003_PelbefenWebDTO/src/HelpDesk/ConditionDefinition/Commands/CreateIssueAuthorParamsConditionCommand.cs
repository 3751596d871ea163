/*
 * Condition data pairing a required FieldName with a required list of string Values.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueAuthorParamsConditionCommand
        : CreateConditionCommand
    {
        /// <summary>
        /// Null, empty or whitespace-only names are rejected.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }
        /// <summary>
        /// Only null fails; empty lists and blank entries pass.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<string> Values { get; set; }
    }
}
