/*
 * One approval entry for a relation grid row: a nullable result, the decision date and the
 * approver.
 */
using System;

namespace Pelbefen.Web.DTO.CMDB.CIRelation
{
    public class CIRelationApprovalGridInlineDto
    {
        public bool? ApprovalResult { get; set; }
        public DateTime? ApprovedOrRejectedDate { get; set; }
        public string? ApprovalBy { get; set; }
    }
}
