/*
 * Delete command for one configuration item link, keyed by IssueId plus ConfigurationItemId.
 * Unlike the contact or document removals, it has no context id.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands
{
    public class RemoveAssignmentConfigurationItemToIssueCommand : DeleteCommand
    {
        [Required(ErrorMessage = ValidationMessages.Required)]
        public Guid IssueId { get; set; }

        [Required(ErrorMessage = ValidationMessages.Required)]
        public Guid ConfigurationItemId { get; set; }
    }
}
