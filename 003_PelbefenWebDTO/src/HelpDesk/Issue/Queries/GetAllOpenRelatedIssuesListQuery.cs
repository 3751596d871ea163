/*
 * List query that adds one non-nullable issue id to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetAllOpenRelatedIssuesListQuery : BaseListQuery
{
    public Guid IssueId { get; set; }
}
