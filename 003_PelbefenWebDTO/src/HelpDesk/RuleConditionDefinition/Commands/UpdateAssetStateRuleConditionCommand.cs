/*
 * Update payload that adds a required list of asset state ids and an optional field name to the
 * shared condition fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateAssetStateRuleConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// Required rejects only a null list, so an empty list or one with duplicate ids passes.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> AssetStateIds { get; set; }
        public string FieldName { get; set; }
    }
}
