/*
 * Update payload that adds an optional field name and an unvalidated list of week day integers to
 * the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueCreatedWeekDayConditionCommand : UpdateConditionCommand {
        public string FieldName { get; set; }

        public List<int> WeekDays { get; set; }
    }
}
