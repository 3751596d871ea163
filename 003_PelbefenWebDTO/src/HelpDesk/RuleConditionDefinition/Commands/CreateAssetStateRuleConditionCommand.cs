/*
 * Request payload for creating a rule condition on asset state: a field name plus the accepted
 * state identifiers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateAssetStateRuleConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid RuleId { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        /// <summary>
        /// Unlike the two fields above, this list has no validation attribute, so null or an empty
        /// list is accepted.
        /// </summary>
        public List<Guid> AssetStateIds { get; set; }
    }
}
