/*
 * Update payload that adds a required list of Jira issue status ids to the shared condition
 * fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateJiraIssueStatusConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// A null list fails Required, but an empty one passes.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> JiraIssueStatusIds { get; set; }
    }
}
