/*
 * Condition create command on CreateConditionCommand that carries a required RuleId and a double
 * Value for a knowledge base post's last rate.
 */
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateKnowledgeBasePostLastRateValueConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public System.Guid RuleId { get; set; }

        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public double Value { get; set; }
    }
}
