/*
 * Condition create command with a required RuleId, a list of protocol type strings and two flags
 * about transfer protocol relations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateLastGeneratedAssetProtocolConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
        /// <summary>
        /// This list has no validation attribute, so a null list passes model validation.
        /// </summary>
        public List<string> ProtocolTypes { get; set; }
        public bool IsTransferProtocolRelatedToUsedBy { get; set; }
        public bool IsTransferProtocolRelatedToOldUsedBy { get; set; }
    }
}
