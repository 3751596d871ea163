/*
 * Update payload that adds an optional list of person ids and an optional last-author-is-system
 * flag to the shared condition fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueLastCategoryChangeAuthorConditionCommand : UpdateConditionCommand {
        public List<Guid> PersonIds { get; set; }
        /// <summary>
        /// This is a nullable bool, so null is kept distinct from false.
        /// </summary>
        public bool? LastAuthorIsSystem { get; set; }
    }
}
