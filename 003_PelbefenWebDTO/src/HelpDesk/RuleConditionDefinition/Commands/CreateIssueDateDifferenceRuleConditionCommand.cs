/*
 * Adds a RuleId to the generic date-difference condition create command. The status-last-changed
 * and knowledge base post variants below reuse this base.
 */
using System;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueDateDifferenceRuleConditionCommand : CreateDateDifferenceConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
    }
}
