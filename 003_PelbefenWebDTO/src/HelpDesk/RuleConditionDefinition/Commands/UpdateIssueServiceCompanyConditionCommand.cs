/*
 * Update payload that adds a required field name, an optional list of organization ids and an
 * IsNotAssigned flag to the shared condition fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueServiceCompanyConditionCommand : UpdateConditionCommand {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }
        /// <summary>
        /// There is no Required here, so a null list is valid.
        /// </summary>
        public List<Guid> OrganizationIds { get; set; }
        public bool IsNotAssigned { get; set; }
    }
}
