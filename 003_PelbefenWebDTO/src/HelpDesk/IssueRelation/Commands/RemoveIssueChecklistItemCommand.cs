/*
 * Delete command naming an issue and a TaskId, with no validation attributes.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands
{
    public class RemoveIssueChecklistItemCommand : DeleteCommand
    {
        public Guid IssueId { get; set; }
        public Guid TaskId { get; set; }
    }
}
