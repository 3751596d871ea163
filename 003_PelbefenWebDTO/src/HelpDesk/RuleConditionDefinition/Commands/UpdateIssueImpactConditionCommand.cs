/*
 * Update payload that adds a required list of issue impact ids to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueImpactConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// A null list is rejected, but an empty one is accepted.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> IssueImpactIds { get; set; }
    }
}
