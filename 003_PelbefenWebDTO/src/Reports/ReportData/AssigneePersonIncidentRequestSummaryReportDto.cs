/*
 * Summarises one assignee's workload with totals for each of five kinds of work item, resolution
 * time figures, and a Data list of per-date rows of the companion data type. Total is not stored.
 * It is recomputed from the five sums on every read, so it never has to be set or kept in step.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class AssigneePersonIncidentRequestSummaryReportDto : BaseDto
{
    public AssigneePersonIncidentRequestSummaryReportDto()
    {

    }
    public string? AssigneePerson { get; set; }
    public Guid AssigneePersonId { get; set; }
    public double AvgResolutionTime {  get; set; }
    public int SumIncidents { get; set; }
    public int SumRequests { get; set; }
    public int SumProblems { get; set; }
    public int SumTasks { get; set; }
    public int SumChanges { get; set; }

    
    /// <summary>
    /// Computed on each read. For example, sums of 3, 2, 1, 0 and 4 give 10.
    /// </summary>
    public int Total
    {
        get
        {
            return SumIncidents + SumRequests + SumProblems + SumTasks + SumChanges;
        }
        
    }
    public double SumResolutionTime { get; set; }
    /// <summary>
    /// Starts as an empty list, so callers can add per-date rows without a null check.
    /// </summary>
    public List<AssigneePersonIncidentRequestSummaryReportDataDto> Data { get; set; } = new List<AssigneePersonIncidentRequestSummaryReportDataDto>();
}
