/*
 * Condition payload that adds a free-text Department value, with no validation, to the base
 * fields.
 */
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateDocumentDepartmentConditionCommand : CreateConditionCommand
    {
        public string Department { get; set; }
    }
}
