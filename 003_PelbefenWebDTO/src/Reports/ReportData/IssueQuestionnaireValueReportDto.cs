/*
 * Holds one group and sub-group pair with its count and a Percent. Unlike the fill-rate row,
 * Percent here is a stored value that the producer sets, not a computed one.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class IssueQuestionnaireValueReportDto : BaseDto
{
    [Display(Name = "Group")]
    public string? AggregateField { get; set; }

    [Display(Name = "Sub group")]
    public string? Field { get; set; }

    public int Count { get; set; }

    public double Percent { get; set; }
}
