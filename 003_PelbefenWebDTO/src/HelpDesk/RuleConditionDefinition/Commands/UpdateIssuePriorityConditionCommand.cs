/*
 * Update payload that adds a required list of issue priority ids to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssuePriorityConditionCommand : UpdateConditionCommand {

        /// <summary>
        /// Only null is rejected by Required here, so an empty list is accepted.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> IssuePriorityIds { get; set; }
    }
}
