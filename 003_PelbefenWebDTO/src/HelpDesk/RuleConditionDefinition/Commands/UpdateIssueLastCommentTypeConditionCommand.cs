/*
 * Update payload that adds an optional list of comment type ids to the shared condition fields. A
 * null list is accepted.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueLastCommentTypeConditionCommand : UpdateConditionCommand {
        public List<Guid> IssueCommentTypeIds { get; set; }
    }
}
