/*
 * Modal model for assigning one schedule to a set of configuration items, then refreshing the
 * named grid.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.ScheduleDefinition
{
    public class SelectScheduleVM : ModalContentVM
    {
        [Display(Name = "Configuration items")]
        public List<Guid> CIIds { get; set; }

        /// <summary>
        /// Nullable, so an unselected schedule binds as null and Required reports it.
        /// </summary>
        [Display(Name = "Schedule")]
        [Required(ErrorMessage = "Schedule is required!")]
        public Guid? ScheduleId { get; set; }

        public String GridNameToRefresh { get; set; }

        public SelectScheduleVM() : base("ScheduleDefinitions/SelectScheduleView")
        {
        }
    }
}
