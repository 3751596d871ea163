/*
 * Update payload that adds a first value, a second operator and a second value beside the
 * inherited Operator, none of them validated. One subclass reuses it.
 */
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueHttpRequestHistoryStatusCodeConditionCommand : UpdateConditionCommand {
        public int FirstValue { get; set; }
        public string SecondOperator { get; set; }
        public int SecondValue { get; set; }
    }
}
