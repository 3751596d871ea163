/*
 * MediatR request whose handler answers with a bool for one pair of issue id and person id.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class CheckObservePersonIssueQuery : IRequest<bool>
{
    public Guid IssueId { get; set; }
    public Guid PersonId { get; set; }
}
