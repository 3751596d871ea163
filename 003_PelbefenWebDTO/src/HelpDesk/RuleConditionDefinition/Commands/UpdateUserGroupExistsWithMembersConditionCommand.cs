/*
 * Update input for a condition that adds one required phrase; Required rejects null, empty or
 * whitespace-only text.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class UpdateUserGroupExistsWithMembersConditionCommand : UpdateConditionCommand
    {
        [Required(ErrorMessage = MessageConstant.RequiredMessage)]
        public string SearchedPhrase { get; set; }
    }
}
