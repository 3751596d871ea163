/*
 * Update payload that adds a required list of issue urgency ids to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueUrgencyConditionCommand : UpdateConditionCommand {

        /// <summary>
        /// Required checks for null only, so an empty list is valid.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> IssueUrgencyIds { get; set; }
    }
}
