/*
 * Count query with an author email and two optional creation-date bounds, either of which may be
 * left null.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

public class GetIssueCommentsCountQuery : BaseQuery
{
    public string AuthorEmail { get; set; }
    public DateTime? CreatedLaterThan { get; set; }
    public DateTime? CreatedEarlierThan { get; set; }

}
