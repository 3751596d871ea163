/*
 * Holds two integer values and a second operator string for a status-code condition. None of these
 * properties has a validation attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueHttpRequestHistoryStatusCodeConditionCommand : CreateConditionCommand
    {
        public int FirstValue { get; set; }
        public string SecondOperator { get; set; }
        public int SecondValue { get; set; }
    }
}
