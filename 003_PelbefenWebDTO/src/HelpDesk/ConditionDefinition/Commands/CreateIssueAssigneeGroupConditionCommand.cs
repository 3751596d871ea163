/*
 * Condition data with an optional list of assignee group ids and an IsNotAssigned flag. Neither
 * property is validated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueAssigneeGroupConditionCommand
        : CreateConditionCommand
    {
        public List<Guid> UserAssigneeGroupIds { get; set; }
        /// <summary>
        /// This defaults to false when it is not set.
        /// </summary>
        public bool IsNotAssigned { get; set; }
    }
}
