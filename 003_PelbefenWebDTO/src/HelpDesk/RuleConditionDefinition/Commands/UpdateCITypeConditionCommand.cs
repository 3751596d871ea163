/*
 * Update payload that adds a required list of CI type ids to the shared condition fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateCITypeConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// Only a null list fails Required, so zero entries are accepted.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> CITypeIds { get; set; }
    }
}
