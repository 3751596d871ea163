/*
 * Rule-bound form of the CI type condition payload. It is declared in the parent namespace rather
 * than in Commands.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition
{
    public class CreateIssueCITypeRuleConditionCommand : CreateIssueCITypeConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid RuleId { get; set; }
    }
}
