/*
 * Holds one issue's approval outcome, with local-time views of its two dates.
 */
using System;

namespace Pelbefen.Web.DTO.CMDB.Protocol
{
    public class IssueApprovalProtocolDto
    {
        public Guid IssueId { get; set; }
        public bool? ApprovalResult { get; set; }
        public DateTime? ApprovedOrRejectedDate { get; set; }

        /// <summary>
        /// ToLocalTime treats a value of Unspecified kind as UTC and returns a Local one unchanged;
        /// a null date stays null.
        /// </summary>
        public DateTime? ApprovedOrRejectedDateLocal => ApprovedOrRejectedDate?.ToLocalTime();
        public DateTime CreatedDate { get; set; }
        public DateTime CreatedDateLocal => CreatedDate.ToLocalTime();
        public string? ApprovalByFullName { get; set; }
    }
}
