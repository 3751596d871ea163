/*
 * Condition command that names an issue field and the configuration item Guids to match. FieldName
 * must be non-blank and ConfigurationItemIds non-null, although an empty list passes.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueRelatedCIsConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> ConfigurationItemIds { get; set; }
    }
}
