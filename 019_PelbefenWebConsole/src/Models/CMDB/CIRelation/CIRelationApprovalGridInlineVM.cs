/*
 * Holds the outcome of one approval of a CI relation: the result, the decision date and the
 * approver, copied from a DTO and able to print itself as one line of text.
 */
using Pelbefen.Web.DTO.CMDB.CIRelation;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelation
{
    public class CIRelationApprovalGridInlineVM
    {
        public bool? ApprovalResult { get; set; }
        public DateTime? ApprovedOrRejectedDate { get; set; }
        public string? ApprovalBy { get; set; }

        public CIRelationApprovalGridInlineVM(CIRelationApprovalGridInlineDto dto)
        {
            this.ApprovalResult = dto.ApprovalResult;
            this.ApprovedOrRejectedDate = dto.ApprovedOrRejectedDate;
            this.ApprovalBy = dto.ApprovalBy;
        }

        public override string ToString()
        {
            // Null parts print as empty text, so an approval with no decision yet gives ";;". A
            // decided one gives something like "True;<date in current culture>;<approver>".
            return $"{ApprovalResult};{ApprovedOrRejectedDate};{ApprovalBy}";
        }
    }
}
