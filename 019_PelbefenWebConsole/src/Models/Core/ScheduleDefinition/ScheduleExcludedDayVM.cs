/*
 * One excluded date for a schedule, identified by its own Guid.
 */
using System;

namespace Pelbefen.Web.Console.Models.Core.ScheduleDefinition
{
    public class ScheduleExcludedDayVM
    {
        public ScheduleExcludedDayVM()
        {
        }

        public Guid Id { get; set; }
        public DateTime Date { get; set; }
    }
}
