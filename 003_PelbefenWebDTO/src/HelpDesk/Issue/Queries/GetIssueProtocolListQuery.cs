/*
 * Issue protocol list query for a set of issue ids, with an optional nullable limit.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueProtocolListQuery : BaseListQuery
{
    public List<Guid> IssueIds { get; set; }
    public int? Top { get; set; }
}
