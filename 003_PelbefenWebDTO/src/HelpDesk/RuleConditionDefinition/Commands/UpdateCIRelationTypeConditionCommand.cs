/*
 * Update payload that adds a required list of CI relation type ids to the shared condition fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateCIRelationTypeConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// A null list fails validation, but an empty one passes.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> CIRelationTypeIds { get; set; }
    }
}
