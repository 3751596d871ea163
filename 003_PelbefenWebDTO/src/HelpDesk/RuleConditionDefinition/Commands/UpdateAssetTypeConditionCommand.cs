/*
 * Update payload that adds a required list of asset type ids to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateAssetTypeConditionCommand :UpdateConditionCommand {
        /// <summary>
        /// Required rejects a null list but lets an empty list through.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> AssetTypeIds { get; set; }
    }
}
