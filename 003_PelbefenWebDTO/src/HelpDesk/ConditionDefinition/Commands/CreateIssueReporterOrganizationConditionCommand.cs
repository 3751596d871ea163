/*
 * Condition command for reporter organizations. FieldName is optional here, while OrganizationIds
 * is required, which rejects a null list but accepts an empty one.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueReporterOrganizationConditionCommand : CreateConditionCommand
    {
        public string FieldName { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> OrganizationIds { get; set; }
    }
}
