/*
 * Condition data that adds a single required ContextType string.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueAttributeValueExistsInContextConditionCommand
        : CreateConditionCommand
    {
        /// <summary>
        /// The fixed message ignores the {0} pattern, so it does not follow the property's display
        /// name.
        /// </summary>
        [Required(ErrorMessage = "ContextType is required!")]
        public string ContextType { get; set; }
    }
}
