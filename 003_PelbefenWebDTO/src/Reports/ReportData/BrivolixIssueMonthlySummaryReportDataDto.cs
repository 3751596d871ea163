/*
 * Holds one month of a summary report, keyed by CreatedYear and CreatedMonth. It carries the
 * created total, a Factor value, and open and closed counts alongside their SLA-expired counts.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class BrivolixIssueMonthlySummaryReportDataDto : BaseDto
{
    public BrivolixIssueMonthlySummaryReportDataDto()
    {

    }
    public int CreatedYear { get; set; }
    public int CreatedMonth { get; set; }
    public int TotalCreated {  get; set; }
    public double Factor { get; set; }
    public int Open { get; set; }
    public int OpenSLAExpired { get; set; }
    public int Closed { get; set; }
    public int ClosedSLAExpired { get; set; }
}
