/*
 * Issue count query by author email and an optional creation window with lower and upper bounds.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssuesCountQuery : BaseQuery
{
    public string AuthorEmail { get; set; }
    public DateTime? CreatedLaterThan { get; set; }
    public DateTime? CreatedEarlierThan { get; set; }
}
