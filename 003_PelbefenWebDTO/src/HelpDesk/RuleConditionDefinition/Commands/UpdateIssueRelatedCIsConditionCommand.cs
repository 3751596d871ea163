/*
 * Update payload that adds a required list of configuration item ids and an optional field name to
 * the shared condition fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueRelatedCIsConditionCommand : UpdateConditionCommand {

        /// <summary>
        /// Required rejects a null list, while FieldName below has no check.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> ConfigurationItemIds { get; set; }

        public string FieldName { get; set; }
    }
}
