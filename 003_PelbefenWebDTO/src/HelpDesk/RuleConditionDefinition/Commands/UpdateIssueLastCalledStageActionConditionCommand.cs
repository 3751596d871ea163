/*
 * Update payload that adds an optional list of workflow stage action ids to the shared condition
 * fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueLastCalledStageActionConditionCommand : UpdateConditionCommand {

        /// <summary>
        /// This sets the display name read for the property but does not make the list required.
        /// </summary>
        [Display(Name = "Workflow stage actions")]
        public List<Guid> WorkFlowStageActionIds { get; set; }
    }
}
