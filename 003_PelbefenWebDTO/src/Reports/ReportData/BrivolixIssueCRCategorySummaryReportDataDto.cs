/*
 * Holds one category row for a category summary report. It carries the category label and id, how
 * many items were created, how many were accepted in the workflow, and two workflow counts split
 * by SLA outcome.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class BrivolixIssueCRCategorySummaryReportDataDto : BaseDto
{
    public BrivolixIssueCRCategorySummaryReportDataDto()
    {

    }
    public string? Category { get; set; }
    public Guid CategoryId { get; set; }
    public int TotalCreated { get; set; }
    public int WorkflowAccepted { get; set; }
    public int WorkflowARInSLAResolution {  get; set; } 
    public int WorkflowResolutionARSLAExpired { get; set; }
}
