/*
 * Condition data with a single bool Value, which is false unless it is set.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueHasRelatedIssueConditionCommand
        : CreateConditionCommand
    {
        public bool Value { get; set; }
    }
}
