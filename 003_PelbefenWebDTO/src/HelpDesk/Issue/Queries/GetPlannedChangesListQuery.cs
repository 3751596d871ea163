/*
 * Planned changes list query with an optional date range and a list of configuration items to
 * filter on.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetPlannedChangesListQuery : BaseListQuery
{
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public List<Guid> СonfigurationItemFilter { get; set; }
}
