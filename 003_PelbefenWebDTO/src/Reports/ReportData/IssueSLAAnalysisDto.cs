/*
 * Holds one group's SLA analysis. It carries total issues, issues without an SLA, and resolution
 * outcomes split into met and missed, with SlaPercent derived from those last two counts.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class IssueSLAAnalysisDto : BaseDto
{
    public IssueSLAAnalysisDto()
    {

    }
    public string? Group { get; set; }

    [ExcelIgnore]
    
    public string? GroupingObjectId { get; set; }


    public int Total { get; set; }

    public int TotalWithoutSla { get; set; }

    public int SlaOKInResolution { get; set; }

    public int SlaNOKInResolution { get; set; }

    /// <summary>
    /// Rounds the met share of judged issues up to a whole percent; for example, 2 met and 1 missed
    /// gives 66.67, which is returned as 67. When no issue was judged, it returns 100.
    /// TotalWithoutSla never enters the figure.
    /// </summary>
    public double SlaPercent
    {
        get
        {
            if ((SlaOKInResolution + SlaNOKInResolution) != 0)
            {
                return System.Math.Ceiling((double)SlaOKInResolution / (SlaOKInResolution + SlaNOKInResolution) * 100);
            }
            else
            {
                return 100;
            }
        }
    }
}
