/*
 * Adds a RuleId to the inherited author email condition create command. All other fields and
 * validation attributes come from the base.
 */
using System;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueAuthorEmailRuleConditionCommand : CreateIssueAuthorEmailConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
    }
}
