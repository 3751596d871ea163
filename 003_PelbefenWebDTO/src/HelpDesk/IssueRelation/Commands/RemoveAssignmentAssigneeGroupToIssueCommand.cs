/*
 * Delete command holding only IssueId, with no group id and no validation attributes.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands
{
    public class RemoveAssignmentAssigneeGroupToIssueCommand : DeleteCommand
    {
        public Guid IssueId { get; set; }
    }
}
