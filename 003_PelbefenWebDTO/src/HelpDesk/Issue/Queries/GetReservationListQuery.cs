/*
 * Reservation list query with an optional date range and an asset filter list.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetReservationListQuery : BaseListQuery
{
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public List<Guid> AssetFilter { get; set; }
}
