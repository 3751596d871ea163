/*
 * Update payload that adds a required list of cost center ids to the shared condition fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueCostCenterConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// Required rejects a null list, not an empty one.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> CostCenterIds { get; set; }
    }
}
