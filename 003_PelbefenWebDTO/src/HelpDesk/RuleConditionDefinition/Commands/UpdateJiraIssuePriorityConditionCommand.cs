/*
 * Update payload that adds a required list of Jira priority ids to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateJiraIssuePriorityConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// Only a null list fails, and an empty list passes.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> IssueJiraPriorityIds { get; set; }
    }
}
