/*
 * Holds one group and sub-group row of work time. Total work time and work time to billing are
 * kept as separate doubles, each with its own display name.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class IssueWorkTimeDataDto : BaseDto
{
    public IssueWorkTimeDataDto()
    {

    }

    public string? Group { get; set; }

    public string? SubGroup { get; set; }

    [Display(Name = "Work time")]
    public double WorkTime { get; set; }
    [Display(Name = "Work time to billing")]
    public double WorkTimeToBilling { get; set; }
}
