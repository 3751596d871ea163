/*
 * Delete command for one issue-to-issue link. Here the other side is named ParentIssueId, not a
 * child id.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands
{
    public class RemoveAssignmentIssueToIssueCommand : DeleteCommand
    {
        [Required(ErrorMessage = ValidationMessages.Required)]
        public Guid IssueId { get; set; }

        [Required(ErrorMessage = ValidationMessages.Required)]
        public Guid ParentIssueId { get; set; }
        /// <summary>
        /// Nullable. It is sent only when a context applies.
        /// </summary>
        public Guid? RelationContextId { get; set; }
    }
}
