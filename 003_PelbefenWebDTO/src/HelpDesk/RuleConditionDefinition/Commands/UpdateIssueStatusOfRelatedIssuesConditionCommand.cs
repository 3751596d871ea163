/*
 * Update payload that adds a required list of issue status ids for related issues to the shared
 * condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueStatusOfRelatedIssuesConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// Required rejects a null list only.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> IssueStatusIds { get; set; }
    }
}
