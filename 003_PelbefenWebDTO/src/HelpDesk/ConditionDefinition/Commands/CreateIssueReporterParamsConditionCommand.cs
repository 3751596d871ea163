/*
 * Condition command that pairs a required field name with a required list of string values. A null
 * Values list fails validation, but an empty one passes.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueReporterParamsConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<string> Values { get; set; }
    }
}
