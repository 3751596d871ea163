/*
 * List query for work log entries with an optional IssueId filter. It also takes the same report,
 * grouping, subgrouping and column filters as the grid query, but no view definition.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetIssueWorkLogListQuery : BaseListQuery
    {
        public Guid? IssueId { get; set; }

        public Guid? ReportId { get; set; }

        public string? ReportGroupingObjectId { get; set; }

        public string? ReportSubGroupingObjectId { get; set; }

        public string? ColumnName { get; set; }
    }
}
