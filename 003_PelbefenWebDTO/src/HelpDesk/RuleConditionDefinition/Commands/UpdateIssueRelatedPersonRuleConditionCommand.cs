/*
 * Update payload that adds a required field name, an optional list of person ids and an
 * IsNotAssigned flag to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueRelatedPersonRuleConditionCommand : UpdateConditionCommand {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }
        /// <summary>
        /// This is not required, so null passes validation.
        /// </summary>
        public List<Guid> PersonIds { get; set; }
        public bool IsNotAssigned { get; set; }
    }
}
