/*
 * Reservation conflict query. It holds an all-day flag, a single date, a start and an end, and the
 * assets and configuration items to check against them.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetReservationConflictListQuery : BaseListQuery
{
    public bool AllDay { get; set; }

    public DateTime? Date { get; set; }

    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }

    public List<Guid> Assets { get; set; }
    public List<Guid> ConfigurationItems { get; set; }
}
