/*
 * Holds one attribute value change figure: a numeric Value keyed by a group label and a sub-group
 * label.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class ReportAttributeValueChangeDto : Pelbefen.Web.DTO.Common.BaseDto
{
    public ReportAttributeValueChangeDto()
    {

    }

    public string? AggregateFieldData { get; set; }

    
    public string? SubAggregateFieldData { get; set; }

    public double Value { get; set; }
}
