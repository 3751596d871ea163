/*
 * Update payload that declares its own RuleId beside the inherited one and adds a required double
 * Value to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    /// <summary>
    /// It derives straight from UpdateConditionCommand, so the name, operator and flag fields come
    /// from there.
    /// </summary>
    public class UpdateKnowledgeBasePostLastRateValueConditionCommand : UpdateConditionCommand {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid RuleId { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public double Value { get; set; }
    }
}
