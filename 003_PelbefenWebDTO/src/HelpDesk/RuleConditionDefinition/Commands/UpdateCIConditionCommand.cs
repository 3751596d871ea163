/*
 * Update payload that adds a required list of CI ids and an optional CI type id to the shared
 * condition fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateCIConditionCommand : UpdateConditionCommand {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> CIIds { get; set; }
        /// <summary>
        /// This is nullable, so the CI type can be left unset without failing validation.
        /// </summary>
        public Guid? CITypeId { get; set; }
    }
}
