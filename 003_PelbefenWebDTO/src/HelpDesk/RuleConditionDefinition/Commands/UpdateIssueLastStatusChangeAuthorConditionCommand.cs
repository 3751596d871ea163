/*
 * Update payload that adds an optional list of person ids and an optional last-author-is-system
 * flag to the shared condition fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueLastStatusChangeAuthorConditionCommand : UpdateConditionCommand {
        public List<Guid> PersonIds { get; set; }
        /// <summary>
        /// This is a nullable bool: null, true and false are three separate states.
        /// </summary>
        public bool? LastAuthorIsSystem { get; set; }
    }
}
