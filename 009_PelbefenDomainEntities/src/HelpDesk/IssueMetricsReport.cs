/*
 * Minimal issue timing record: Id, creation time and a nullable closing time.
 */
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public record IssueMetricsReport(Guid Id, DateTime CreatedDate, DateTime? ClosedDate);
}
