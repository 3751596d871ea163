/*
 * Update payload that adds an optional list of Jira project ids to the shared condition fields.
 * One subclass reuses it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateJiraIssueProjectConditionCommand : UpdateConditionCommand {

        public List<Guid> JiraProjectIds { get; set; }
    }
}
