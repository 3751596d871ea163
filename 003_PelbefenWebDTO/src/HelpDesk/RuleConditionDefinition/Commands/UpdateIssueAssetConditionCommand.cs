/*
 * Update payload that adds a required list of asset ids and an optional field name to the shared
 * condition fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueAssetConditionCommand : UpdateConditionCommand {

        /// <summary>
        /// A null list fails validation, while FieldName below may be null.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> AssetIds { get; set; }

        public string FieldName { get; set; }
    }
}
