/*
 * Update payload that adds a required list of communication channel ids to the shared condition
 * fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateCommunicationChannelConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// Required checks for null only, so an empty list is valid.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> CommunicationChannelIds { get; set; }
    }
}
