/*
 * Approval states numbered from 1, so a default zero stays unnamed.
 */
namespace Pelbefen.Web.DTO.HelpDesk.Issue;

public enum ApprovalStatus
{
    Accepted = 1,
    InProgress = 2,
    Rejected = 3
}
