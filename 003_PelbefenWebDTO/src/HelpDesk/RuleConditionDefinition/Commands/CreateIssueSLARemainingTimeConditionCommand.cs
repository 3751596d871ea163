/*
 * Condition create command on CreateConditionCommand that carries a RuleId, a field name and an
 * integer threshold for remaining SLA time.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
	public class CreateIssueSLARemainingTimeConditionCommand : CreateConditionCommand
	{
		[Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
		public System.Guid RuleId { get; set; }

        /// <summary>
        /// Required turns away null, empty or whitespace-only field names.
        /// </summary>
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public string FieldName { get; set; }

        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public int ThresholdValue { get; set; }
    }
}
