/*
 * Summarises work time for each work log type. The summary carries the type label and id, its
 * Total, and a Data list of dated values held by the small row class above, whose single number is
 * named Incidents.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class IssueWorkTypeWorkTimeSummaryDto
{
    public IssueWorkTypeWorkTimeSummaryDto()
    {

    }
    public DateOnly Date { get; set; }
    public double Incidents { get; set; }
}

public class IssueWorkTypeWorkTimeSummaryDataDto : BaseDto
{
    public IssueWorkTypeWorkTimeSummaryDataDto()
    {

    }
    public string? WorkLogType { get; set; }
    public Guid WorkLogTypeId { get; set; }
    public double Total { get; set; }
    
    /// <summary>
    /// Starts as an empty list, so dated rows can be appended directly.
    /// </summary>
    public List<IssueWorkTypeWorkTimeSummaryDto> Data { get; set; } = new List<IssueWorkTypeWorkTimeSummaryDto>();
}
