/*
 * Query for the any-history flag of one required IssueId.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory.Queries;

public class GetAnyHttpRequestHistoryForIssueQuery : BaseQuery
{
    public Guid IssueId { get; set; }
}
