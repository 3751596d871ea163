/*
 * Adds a RuleId to the generic date-difference condition create command, so knowledge base post
 * conditions share the date-difference fields.
 */
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateKnowledgeBasePostDateDifferenceRuleConditionCommand : CreateDateDifferenceConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public System.Guid RuleId { get; set; }
    }
}
