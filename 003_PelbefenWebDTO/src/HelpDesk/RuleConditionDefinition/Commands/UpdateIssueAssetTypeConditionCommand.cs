/*
 * Update payload that adds a required list of asset type ids and an optional field name to the
 * shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueAssetTypeConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// An empty list passes Required, and only null is rejected.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> AssetTypeIds { get; set; }

        public string FieldName { get; set; }
    }
}
