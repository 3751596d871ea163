/*
 * Nullable approval result and its date, in a class that derives from no base class.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class IssueApprovalResultDto
    {
        public bool? ApprovalResult { get; set; }
        public DateTime? ApprovalOrRejectDate { get; set; }
    }
}
