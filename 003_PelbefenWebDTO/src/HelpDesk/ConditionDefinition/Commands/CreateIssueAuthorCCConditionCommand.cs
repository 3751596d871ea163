/*
 * Condition data with a single Values string. It is not marked required, so null passes
 * validation.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueAuthorCCConditionCommand
        : CreateConditionCommand
    {

        public string Values { get; set; }
    }
}
