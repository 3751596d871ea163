/*
 * Request payload for creating a rule condition on a true/false asset attribute: rule, field name
 * and expected value on top of the base condition fields.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateAssetBitAttributeRuleConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid RuleId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }
        /// <summary>
        /// When the caller omits this, it binds as false, because a bool has no empty state.
        /// </summary>
        public bool Value { get; set; }
    }
}
