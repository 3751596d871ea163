/*
 * Delete command naming both ids as plain Guids, with no validation attributes.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands
{
    public class RemoveAssignmentObserverGroupToIssueCommand : DeleteCommand
    {
        public Guid IssueId { get; set; }
        public Guid ObserverGroupId { get; set; }
    }
}
