/*
 * View model for one schedule day: its day type, optional start and end date-times, a list of time
 * ranges and a dropdown of the three day types. AvalaibleDataTypes stays null until
 * InitializeSelectList runs, so callers must invoke it before a view renders the list.
 */
using Dates.Recurring;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.ScheduleDefinition;

public class ScheduleDayVM
{
    [Display(Name = "DayType")] public ScheduleDayType DayType { get; set; }
    [Display(Name = "Start")] public DateTime? Start { get; set; }
    [Display(Name = "End")] public DateTime? End { get; set; }
    /// <summary>
    /// Starts as an empty list, so it is never null after construction, though its items may be
    /// null.
    /// </summary>
    public List<TimeRangeVM?> TimeRanges { get; set; } = new();
    public SelectList AvalaibleDataTypes { get; set; }
    public void InitializeSelectList(IStringLocalizer<ScheduleDefinitionFormVM> localizer)
    {
        // Each option's value is the enum's integer as a string, for example "1" for whichever
        // member has value 1, so the posted choice binds back to DayType; the label comes from the
        // localizer.
        AvalaibleDataTypes = new SelectList(new[]
        {
            new SelectListItem(localizer["Inactive"].Value,((int)ScheduleDayType.Inactive).ToString()),
            new SelectListItem(localizer["WholeDay"].Value,((int)ScheduleDayType.WholeDay).ToString()),
            new SelectListItem(localizer["Custom"].Value,((int)ScheduleDayType.Custom).ToString()),

        }, "Value", "Text");
    }
} 
