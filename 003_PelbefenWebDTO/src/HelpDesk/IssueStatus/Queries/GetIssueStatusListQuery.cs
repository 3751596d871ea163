/*
 * Same fields as the inline list query. IsClosing always carries a value, while the other filters
 * may be null.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueStatus.Queries
{
    public class GetIssueStatusListQuery : BaseListQuery
    {
        /// <summary>
        /// Non-nullable, so an omitted value arrives as false.
        /// </summary>
        public bool IsClosing { get; set; }
        public bool? AvailableForComment { get; set; }
        public Guid? IssueTypeId { get; set; }
        public Guid? IssueCategoryId { get; set; }
    }
}
