/*
 * Update payload that adds a required list of asset organizational structure ids and an optional
 * field name to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateAssetOrganizationalStructureConditionCommand :UpdateConditionCommand {
        /// <summary>
        /// Required rejects only a null list. An empty list passes.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> AssetOrganizationalStructureIds { get; set; }
        public string FieldName { get; set; }
    }
}
