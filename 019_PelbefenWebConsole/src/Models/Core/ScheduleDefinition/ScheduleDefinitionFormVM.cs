/*
 * Modal model for editing one schedule definition, together with CI ids and the grid to refresh
 * afterwards.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.ScheduleDefinition
{
    public class ScheduleDefinitionFormVM : ModalContentVM
    {
        public ScheduleDefinitionVM ScheduleDefinition { get; set; }
        public List<Guid> CIIds { get; set; }
        public String GridNameToRefresh { get; set; }
        public String GridType { get; set; }

        public ScheduleDefinitionFormVM() : base("ScheduleDefinitions/ScheduleDefinitionView")
        {
            // Created up front so InitializeSelectList can delegate without a null check.
            ScheduleDefinition = new ScheduleDefinitionVM();
        }

        /// <summary>
        /// Passes the localizer on to each weekday of the wrapped definition.
        /// </summary>
        public void InitializeSelectList(IStringLocalizer<ScheduleDefinitionFormVM> localizer)
        {
            ScheduleDefinition.InitializeSelectList(localizer);
        }
    }
}
