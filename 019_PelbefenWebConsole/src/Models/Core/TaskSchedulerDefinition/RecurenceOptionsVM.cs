/*
 * Holds the recurrence settings of a scheduled task, together with fixed dropdown lists for
 * weekdays, days of the month, ordinals and months, all built in the constructor. Validate checks
 * only the fields that matter for the chosen RecurenceType. It resolves the localizer from the
 * validation context's services for its messages. When RecurenceType is null, or is a type with no
 * branch below such as Workdays, it yields no errors.
 */
using Dates.Recurring;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Shared.Scheduler;
using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.TaskSchedulerDefinition
{
    public class RecurenceOptionsVM : IValidatableObject
    {
        public RecurenceOptionsVM()
        {
            // Labels here are fixed uppercase keys, not localized text. Each value is the Day
            // member's integer as a string.
            AvalaibleWeekdays = new SelectList(new[]
            {
                new SelectListItem("MONDAY",((int)Day.Monday).ToString()),
                new SelectListItem("TUESDAY",((int)Day.Tuesday).ToString()),
                new SelectListItem("WEDNESDAY",((int)Day.Wednesday).ToString()),
                new SelectListItem("THURSDAY",((int)Day.Thursday).ToString()),
                new SelectListItem("FRIDAY",((int)Day.Friday).ToString()),
                new SelectListItem("SATURDAY",((int)Day.Saturday).ToString()),
                new SelectListItem("SUNDAY",((int)Day.Sunday).ToString())
            }, "Value", "Text");
            var daysOfTheMonth = Enum.GetValues(typeof(DaysOfTheMonth)).Cast<DaysOfTheMonth>();
            // Enum.GetValues returns members in ascending value order. The label is the 1-based
            // position ("1", "2", …), while the option value is the member's own number cast to
            // uint, so label and value can differ.
            AvalaibleMonthDays = new SelectList(daysOfTheMonth.Select((v, i) => new SelectListItem((i + 1).ToString(), ((uint)v).ToString())), "Value", "Text");
            // The "FOURTH" label maps to the Ordinal member named Forth.
            AvalaibleOrdinals = new SelectList(new[]
            {
                new SelectListItem("FIRST", ((int)Ordinal.First).ToString()),
                new SelectListItem("SECOND",((int)Ordinal.Second).ToString()),
                new SelectListItem("THIRD",((int)Ordinal.Third).ToString()),
                new SelectListItem("FOURTH",((int)Ordinal.Forth).ToString()),
                new SelectListItem("LAST",((int)Ordinal.Last).ToString())
            }, "Value", "Text");
            AvalaibleMonths = new SelectList(new[]
            {
                new SelectListItem("JANUARY",((int)Month.January).ToString()),
                new SelectListItem("FEBRUARY",((int)Month.February).ToString()),
                new SelectListItem("MARCH",((int)Month.March).ToString()),
                new SelectListItem("APRIL",((int)Month.April).ToString()),
                new SelectListItem("MAY",((int)Month.May).ToString()),
                new SelectListItem("JUNE",((int)Month.June).ToString()),
                new SelectListItem("JULY",((int)Month.July).ToString()),
                new SelectListItem("AUGUST",((int)Month.August).ToString()),
                new SelectListItem("SEPTEMBER",((int)Month.September).ToString()),
                new SelectListItem("OCTOBER",((int)Month.October).ToString()),
                new SelectListItem("NOVEMBER",((int)Month.November).ToString()),
                new SelectListItem("DECEMBER",((int)Month.December).ToString()),
            }, "Value", "Text");

        }

        public RecurenceType? RecurenceType { get; set; }
        /// <summary>
        /// Defaults to 1, so a Daily recurrence passes the interval check unless the value is
        /// changed to zero or below.
        /// </summary>
        public int Interval { get; set; } = 1;
        /// <summary>
        /// Text form of the interval. For Minutely it is parsed by
        /// RecurenceOptions.MinutesFromFormat in Validate.
        /// </summary>
        public string IntervalDescription { get; set; } = "1:00";
        public List<Day>? DaysOfWeek { get; set; }
        /// <summary>
        /// Non-nullable and never checked in Validate.
        /// </summary>
        public Ordinal OrdinalIndex { get; set; }
        public List<DaysOfTheMonth>? DaysOfMonth { get; set; }
        public List<Month>? MonthIndexes { get; set; }
        public SelectList AvalaibleWeekdays { get; set; }
        public SelectList AvalaibleMonthDays { get; set; }
        public SelectList AvalaibleOrdinals { get; set; }
        public SelectList AvalaibleMonths { get; set; }

        /// <summary>
        /// Runs as a lazy iterator, so each check executes only as results are enumerated. Every
        /// message is reported against the named property so the form can show it next to that
        /// field.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var localizationService = (IStringLocalizer<RecurenceOptionsVM>)validationContext.GetService(typeof(IStringLocalizer<RecurenceOptionsVM>))!;
            // Daily and Minutely both need Interval greater than zero. Minutely gets a second
            // check further down.
            if (RecurenceType is Pelbefen.Shared.Scheduler.RecurenceType.Daily or Pelbefen.Shared.Scheduler.RecurenceType.Minutely)
            {
                if (Interval <= 0)
                {
                    yield return new ValidationResult
                    (
                        localizationService["Field is required"].Value,
                        [nameof(Interval)]
                    );
                }
            }
            // Weekly fails when DaysOfWeek is null or empty.
            if (RecurenceType == Pelbefen.Shared.Scheduler.RecurenceType.Weekly)
            {
                if (DaysOfWeek == null || !DaysOfWeek.Any())
                {
                    yield return new ValidationResult
                    (
                        localizationService["Field is required"].Value,
                        [nameof(DaysOfWeek)]
                    );
                }

            }
            // MonthlyAtDays checks months and days separately, so missing both yields two errors.
            if (RecurenceType == Pelbefen.Shared.Scheduler.RecurenceType.MonthlyAtDays)
            {
                if (MonthIndexes == null || !MonthIndexes.Any())
                {
                    yield return new ValidationResult
                    (
                        localizationService["Field is required"].Value,
                        [nameof(MonthIndexes)]
                    );
                }
                if (DaysOfMonth == null || !DaysOfMonth.Any())
                {
                    yield return new ValidationResult
                    (
                        localizationService["Field is required"].Value,
                        [nameof(DaysOfMonth)]
                    );
                }
            }
            // MonthlyAtOrdinal only requires months. OrdinalIndex and DaysOfWeek are not checked
            // for it.
            if (RecurenceType == Pelbefen.Shared.Scheduler.RecurenceType.MonthlyAtOrdinal)
            {
                if (MonthIndexes == null || !MonthIndexes.Any())
                {
                    yield return new ValidationResult
                    (
                        localizationService["Field is required"].Value,
                        [nameof(MonthIndexes)]
                    );
                }
            }
            // For Minutely with Interval 0 and a description parsing to zero or less, two errors
            // land on Interval: the localized one from the first check and this one.
            if (RecurenceType is Pelbefen.Shared.Scheduler.RecurenceType.Minutely)
            {
                // Written as !(x > 0), so zero and negative minute counts both fail.
                if (!(RecurenceOptions.MinutesFromFormat(IntervalDescription) > 0))
                {
                    yield return new ValidationResult
                    (
                        ">=0:01",
                        [nameof(Interval)]
                    );
                }
            }
        }
    }
}
