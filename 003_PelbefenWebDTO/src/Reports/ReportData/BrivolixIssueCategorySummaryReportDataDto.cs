/*
 * Holds one category row for a category summary report. It carries the label and id, the created
 * total, and open and closed counts, each paired with how many exceeded their SLA.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class BrivolixIssueCategorySummaryReportDataDto : BaseDto
{
    public BrivolixIssueCategorySummaryReportDataDto()
    {

    }
    public string? Category { get; set; }
    public Guid CategoryId { get; set; }
    public int TotalCreated { get; set; }
    public int Open {  get; set; }
    public int OpenSLAExpired { get; set; }
    public int Closed { get; set; }
    public int ClosedSLAExpired { get; set; }
}
