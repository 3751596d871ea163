/*
 * Holds one dated row within an assignee's summary, with per-day counts for five kinds of work
 * item and an average resolution time for that date.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class AssigneePersonIncidentRequestSummaryReportDataDto
{
    public AssigneePersonIncidentRequestSummaryReportDataDto()
    {

    }
    public DateOnly Date { get; set; }
    public int Incidents { get; set; }
    public int Requests { get; set; }

    public int Problems { get; set; }

    public int Tasks { get; set; }

    public int Changes { get; set; }

    public double AvgResolutionTime {  get; set; }
}
