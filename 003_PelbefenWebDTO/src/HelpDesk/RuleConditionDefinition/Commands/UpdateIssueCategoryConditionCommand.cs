/*
 * Update payload that adds a required list of issue category ids to the shared condition fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueCategoryConditionCommand : UpdateConditionCommand {

        /// <summary>
        /// Only null fails, so an empty list is valid.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> IssueCategoryIds { get; set; }
    }
}
