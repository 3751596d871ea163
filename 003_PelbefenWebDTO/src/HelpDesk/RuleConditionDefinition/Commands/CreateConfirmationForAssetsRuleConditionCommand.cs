/*
 * Request payload for creating a rule condition that checks asset confirmation for a named field
 * and state text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateConfirmationForAssetsRuleConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid RuleId { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        /// <summary>
        /// Optional text with no validation attribute; null passes.
        /// </summary>
        public string ConfirmationAssetState { get; set; }
    }
}
