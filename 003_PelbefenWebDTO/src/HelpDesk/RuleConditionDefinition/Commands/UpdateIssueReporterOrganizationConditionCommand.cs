/*
 * Update payload that adds an optional field name and a required list of organization ids to the
 * shared condition fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueReporterOrganizationConditionCommand : UpdateConditionCommand {
        public string FieldName { get; set; }

        /// <summary>
        /// Only a null list fails, and an empty one passes.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> OrganizationIds { get; set; }
    }
}
