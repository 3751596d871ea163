/*
 * Condition command that names an issue field, with person Guids and an IsNotAssigned flag. Only
 * FieldName is required, so PersonIds may be null.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueRelatedPersonConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        public List<Guid> PersonIds { get; set; }
        public bool IsNotAssigned { get; set; }
    }
}
