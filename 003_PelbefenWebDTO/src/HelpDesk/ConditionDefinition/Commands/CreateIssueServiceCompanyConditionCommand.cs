/*
 * Condition command that names an issue field, with organization Guids and an IsNotAssigned flag.
 * Only FieldName is required, so OrganizationIds may be null.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueServiceCompanyConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        public List<Guid> OrganizationIds { get; set; }
        public bool IsNotAssigned { get; set; }
    }
}
