/*
 * Pairs the inherited assignee-is-logged-user condition create command with a RuleId. Nothing else
 * differs from the base class.
 */
using System;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueAssigneeIsLoggedUserRuleConditionCommand : CreateIssueAssigneeIsLoggedUserConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
    }
}
