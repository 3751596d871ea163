/*
 * HTTP history list query with an optional IssueId.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory.Queries;

public class GetIssueHttpRequestHistoryListQuery : BaseListQuery
{
    public Guid? IssueId { get; set; }
 
}
