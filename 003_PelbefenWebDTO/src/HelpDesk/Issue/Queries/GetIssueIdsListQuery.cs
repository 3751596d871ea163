/*
 * List query for issue ids within an optional creation-time window, given by a lower and an upper
 * bound.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueIdsListQuery : BaseListQuery
{
    public DateTime? CreatedLaterThan { get; set; }
    public DateTime? CreatedEarlierThan { get; set; }
}
