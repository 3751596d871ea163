/*
 * Update payload that adds an optional list of assignee group ids and an IsNotAssigned flag to the
 * shared condition fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueAssigneeGroupConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// There is no Required here, so a null list is accepted.
        /// </summary>
        public List<Guid> UserAssigneeGroupIds { get; set; }

        public bool IsNotAssigned { get; set; }
    }
}
