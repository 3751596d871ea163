/*
 * Form model for a scheduled task definition: name, description, enabled flag, start date, event
 * time, optional expiration and recurrence options.
 */
using Pelbefen.Shared.Scheduler;
using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.TaskSchedulerDefinition
{
    public class TaskSchedulerDefinitionVM
    {
        /// <summary>
        /// Creates RecurenceOptions so recurrence fields can bind on a new form.
        /// </summary>
        public TaskSchedulerDefinitionVM()
        {
            RecurenceOptions = new RecurenceOptionsVM();
        }
        /// <summary>
        /// Copies only Id and Name from the DTO. RecurenceOptions stays null and all other fields
        /// keep their defaults.
        /// </summary>
        public TaskSchedulerDefinitionVM(TaskSchedulerDefinitionDto dto)
        {
            Id = dto.Id;
            Name = dto.Name; 
        }

        public Guid Id { get; set; }


        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        [Display(Name = "IsEnabled")]
        public bool IsEnabled { get; set; }

        [Display(Name = "StartDate")]
        [Required(ErrorMessage = "StartDate is required!")]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// As a non-nullable DateTime it holds DateTime.MinValue when never set, and [Required]
        /// does not reject that.
        /// </summary>
        [Display(Name = "EventTime")]
        [Required(ErrorMessage = "EventTime is required!")]
        public DateTime EventTime { get; set; }

        [Display(Name = "ExpirationDate")]
        public DateTime? ExpirationDate { get; set; }
        /// <summary>
        /// Nothing here ties this flag to whether RecurenceOptions is present or validated.
        /// </summary>
        public bool IsRecursive { get; set; }
        [Display(Name = "RecurenceOptions")]
        public RecurenceOptionsVM? RecurenceOptions { get; set; }

    }
}
