/*
 * Modal form model that wraps one TaskSchedulerDefinitionVM and a localized dropdown of recurrence
 * types. The constructor builds the nested definition, which in turn creates its
 * RecurenceOptionsVM, so the form can bind recurrence fields right away. AvalaibleRecurenceOptions
 * stays null until InitializeSelectList is called with a localizer.
 */
using Dates.Recurring;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Shared.Scheduler;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.TaskSchedulerDefinition
{
    public class TaskSchedulerDefinitionFormVM : ModalContentVM
    {
        public TaskSchedulerDefinitionVM TaskSchedulerDefinition { get; set; }
        public SelectList AvalaibleRecurenceOptions { get; set; }

        public TaskSchedulerDefinitionFormVM() : base("TaskSchedulerDefinitions/TaskSchedulerDefinitionView")
        {
            // Uses the parameterless constructor, which also creates RecurenceOptions, unlike the
            // DTO constructor.
            TaskSchedulerDefinition = new TaskSchedulerDefinitionVM();
        }
        public void InitializeSelectList(IStringLocalizer<TaskSchedulerDefinitionFormVM> localizer)
        {
            // Offers six recurrence types, and enum members not listed here cannot be picked from
            // this list.
            AvalaibleRecurenceOptions = new SelectList(new[]
                {
                    new SelectListItem(localizer["Hourly"].Value, ((int)RecurenceType.Minutely).ToString()),
                    new SelectListItem(localizer["Daily"].Value,((int)RecurenceType.Daily).ToString()),
                    new SelectListItem(localizer["Workdays"].Value,((int)RecurenceType.Workdays).ToString()),
                    new SelectListItem(localizer["Weekly"].Value,((int)RecurenceType.Weekly).ToString()),
                    new SelectListItem(localizer["MonthlyAtOrdinal"].Value, ((int)RecurenceType.MonthlyAtOrdinal).ToString()),
                    new SelectListItem(localizer["MonthlyAtDays"].Value,((int)RecurenceType.MonthlyAtDays).ToString()),

                }, "Value", "Text");
        }
    }
}
