/*
 * Update payload that adds a required list of protocol type strings and two transfer protocol
 * flags to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateLastGeneratedAssetProtocolConditionCommand : UpdateConditionCommand {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<string> ProtocolTypes { get; set; }
        /// <summary>
        /// Both flags are false on a new instance and are independent, so both may be true
        /// together.
        /// </summary>
        public bool IsTransferProtocolRelatedToUsedBy { get; set; }
        public bool IsTransferProtocolRelatedToOldUsedBy { get; set; }
    }
}
