/*
 * Condition create command on CreateConditionCommand that carries a required RuleId, an integer
 * threshold and a time unit string.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateSubscriptionTimeRemainingConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }

        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public int ThresholdValue { get; set; }

        /// <summary>
        /// Required turns away null, empty or whitespace-only time units.
        /// </summary>
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public string TimeUnit { get; set; }
    }
}
