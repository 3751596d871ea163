/*
 * List query for the observer ids of one issue.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetObserverIdsListQuery : BaseListQuery
{
    public Guid IssueId { get; set; }
}
