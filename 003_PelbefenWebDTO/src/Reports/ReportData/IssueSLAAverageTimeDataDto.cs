/*
 * Holds average response and resolution times for one group and sub-group pair. Each label is
 * carried with an id beside it.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class IssueSLAAverageTimeDataDto : BaseDto
{
    public string? Group { get; set; }
    public string? GroupObjectId { get; set; }
    public string? SubGroup { get; set; }

    public string? SubGroupObjectId { get; set; }
    public double AvgTimeInResponse { get; set; }

    public double AvgTimeInResolution { get; set; }
}
