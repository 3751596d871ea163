/*
 * Adds a RuleId to the generic date-difference condition create command, so status-last-changed
 * conditions share the date-difference fields.
 */
using System;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueStatusLastChangedDateDifferenceRuleConditionCommand : CreateDateDifferenceConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
    }
}
