/*
 * Update payload that adds a required list of mailbox configuration ids to the shared condition
 * fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueMailBoxConfigurationConditionCommand : UpdateConditionCommand {

        /// <summary>
        /// Only a null list fails this check, and an empty list passes.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> MailBoxConfigurationIds { get; set; }
    }
}
