/*
 * Update payload that adds an optional list of person ids to the shared condition fields. A null
 * list passes validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueAuthorManagerConditionCommand : UpdateConditionCommand {
        public List<Guid> PersonIds { get; set; }
    }
}
