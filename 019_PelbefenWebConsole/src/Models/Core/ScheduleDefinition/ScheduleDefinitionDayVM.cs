/*
 * View model for one weekday of a schedule definition, tied to that definition by
 * ScheduleDefinitionId. The day has a day type and optional start and end times of day as TimeSpan
 * values. AvalaibleDataTypes is null until InitializeSelectList is called with a localizer, which
 * fills it with the Inactive, WholeDay and Custom options.
 */
using Dates.Recurring;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.ScheduleDefinition
{
    public class ScheduleDefinitionDayVM
    {
        public DayOfWeek DayOfWeek { get; set; }
        public Guid ScheduleDefinitionId { get; set; }

        [Display(Name = "DayType")]public ScheduleDayType DayType { get; set; }

        /// <summary>
        /// Nullable, so an unset start binds as null rather than midnight.
        /// </summary>
        [Display(Name = "Start")]
        public TimeSpan? Start { get; set; }

        [Display(Name = "End")]
        public TimeSpan? End { get; set; }

        public SelectList AvalaibleDataTypes { get; set; }

        public void InitializeSelectList(IStringLocalizer<ScheduleDefinitionFormVM> localizer)
        {
            // Option values are the enum integers as strings, matching how DayType is posted back;
            // labels are looked up by key in the localizer.
            AvalaibleDataTypes = new SelectList(new[]
            {
                new SelectListItem(localizer["Inactive"].Value,((int)ScheduleDayType.Inactive).ToString()),
                new SelectListItem(localizer["WholeDay"].Value,((int)ScheduleDayType.WholeDay).ToString()),
                new SelectListItem(localizer["Custom"].Value,((int)ScheduleDayType.Custom).ToString()),

            }, "Value", "Text");
        }
    }
}
