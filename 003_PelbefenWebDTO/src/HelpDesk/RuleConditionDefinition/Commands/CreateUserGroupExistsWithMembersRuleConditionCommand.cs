/*
 * Adds a RuleId to the inherited user-group-exists-with-members condition create command. All
 * other fields and checks are inherited.
 */
using System;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateUserGroupExistsWithMembersRuleConditionCommand : CreateUserGroupExistsWithMembersConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
    }
}
