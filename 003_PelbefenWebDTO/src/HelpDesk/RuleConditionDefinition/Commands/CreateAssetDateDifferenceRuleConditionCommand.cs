/*
 * Rule-bound form of the date-difference condition payload: it inherits every date-difference
 * field and adds only the owning rule's identifier.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateAssetDateDifferenceRuleConditionCommand : CreateDateDifferenceConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid RuleId { get; set; }
    }
}
