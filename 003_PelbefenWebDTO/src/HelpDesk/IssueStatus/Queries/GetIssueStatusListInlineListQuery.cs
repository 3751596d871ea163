/*
 * List request for statuses. IsClosing is always sent, defaulting to false, while the remaining
 * filters are nullable.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueStatus.Queries
{
    public class GetIssueStatusListInlineListQuery : BaseListQuery
    {
        /// <summary>
        /// A non-nullable bool, so omitting it sends false rather than no filter.
        /// </summary>
        public bool IsClosing { get; set; }
        public bool? AvailableForComment { get; set; }
        public Guid? IssueTypeId { get; set; }
        public Guid? IssueCategoryId { get; set; }
    }
}
