/*
 * Update payload that adds a department string to the shared condition fields, with no validation
 * on it.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateDocumentDepartmentConditionCommand : UpdateConditionCommand {
        public string Department { get; set; }
    }
}
