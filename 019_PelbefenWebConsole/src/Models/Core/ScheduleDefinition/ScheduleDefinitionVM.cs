/*
 * Schedule definition with a name, a ScheduleDayVM for each weekday, and excluded dates kept as
 * one string. InitializeSelectList prepares each day's lists with the same localizer.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Helpers;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.ScheduleDefinition
{
    public class ScheduleDefinitionVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// Each weekday starts with its own ScheduleDayVM, so a new definition has seven non-null
        /// days.
        /// </summary>
        [Display(Name = "Monday")]
        public ScheduleDayVM Monday { get; set; } = new ScheduleDayVM();

        [Display(Name = "Tuesday")]
        public ScheduleDayVM Tuesday { get; set; } = new ScheduleDayVM();

        /// <summary>
        /// The property name Wenesday is used as written, so views and bound data must use the same
        /// spelling.
        /// </summary>
        [Display(Name = "Wenesday")]
        public ScheduleDayVM Wenesday { get; set; } = new ScheduleDayVM();

        [Display(Name = "Thursday")]
        public ScheduleDayVM Thursday { get; set; } = new ScheduleDayVM();

        [Display(Name = "Friday")]
        public ScheduleDayVM Friday { get; set; } = new ScheduleDayVM();

        [Display(Name = "Saturday")]
        public ScheduleDayVM Saturday { get; set; } = new ScheduleDayVM();

        [Display(Name = "Sunday")]
        public ScheduleDayVM Sunday { get; set; } = new ScheduleDayVM();

        /// <summary>
        /// Assumes all seven days are non-null. A binder or deserializer that sets one of them to
        /// null makes this throw.
        /// </summary>
        public void InitializeSelectList(IStringLocalizer<ScheduleDefinitionFormVM> localizer)
        {
            Monday.InitializeSelectList(localizer);
            Tuesday.InitializeSelectList(localizer);
            Wenesday.InitializeSelectList(localizer);
            Thursday.InitializeSelectList(localizer);
            Friday.InitializeSelectList(localizer);
            Saturday.InitializeSelectList(localizer);
            Sunday.InitializeSelectList(localizer);
        }

        /// <summary>
        /// A single string. Its format is not parsed in this class.
        /// </summary>
        [Display(Name = "ExcludedDates")]
        public string ExcludedDates { get; set; }

    }
}
