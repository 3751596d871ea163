/*
 * Holds one work time entry grouped by person, work type and date. The date is kept as text, and
 * Time is typed object, which stays null until assigned.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class WorkTimeGroupedPerPersonPerWorkTypeDto : BaseDto
{
    public WorkTimeGroupedPerPersonPerWorkTypeDto()
    {

    }

    public string? Person { get; set; }
    public string? WorkType { get; set; }
    public string? Date { get; set; }
    [Display(Name = "Work time")]
    public object Time { get; set; }
}
