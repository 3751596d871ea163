/*
 * Update payload that adds a required list of issue status ids to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueStatusConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// Only null fails, and an empty list passes.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> IssueStatusIds { get; set; }
    }
}
