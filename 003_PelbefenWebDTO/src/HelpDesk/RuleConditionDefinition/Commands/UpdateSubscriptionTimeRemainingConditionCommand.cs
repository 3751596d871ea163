/*
 * Update input for a condition, adding a threshold number and a time unit to
 * UpdateConditionCommand.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
	public class UpdateSubscriptionTimeRemainingConditionCommand: UpdateConditionCommand
	{
		[Required(ErrorMessage = MessageConstant.RequiredMessage)]
		public int ThresholdValue { get; set; }

		/// <summary>
		/// Required rejects null, empty or whitespace-only units.
		/// </summary>
		[Required(ErrorMessage = MessageConstant.RequiredMessage)]
        public string TimeUnit { get; set; }
	}
}
