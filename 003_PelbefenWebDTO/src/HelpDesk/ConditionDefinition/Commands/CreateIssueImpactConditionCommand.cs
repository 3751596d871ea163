/*
 * Command data for creating a condition that matches a list of issue impact ids, on top of
 * CreateConditionCommand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueImpactConditionCommand
        : CreateConditionCommand
    {
        /// <summary>
        /// Only a null list is rejected; an empty list passes.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> IssueImpactIds { get; set; }
    }
}
