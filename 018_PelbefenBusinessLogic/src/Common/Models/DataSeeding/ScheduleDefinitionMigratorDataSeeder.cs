/*
 * For every stored schedule definition, copies each day's single Start and End into a one-element
 * TimeRanges list. SeedDataAsync loads all definitions without tracking and lets ProcessDayAsync
 * rewrite each of the seven days in place. It then passes every definition to EditAsync and saves
 * them all with one CommitAsync at the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core.Schedule;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class ScheduleDefinitionMigratorDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            foreach (var definition in (await context.ScheduleDefinition.GetAllAsNoTrackingAsync(new Pelbefen.Utilities.DataQueries.DataQuery())).Data)
            {
                await ProcessDayAsync(definition.Monday, DayOfWeek.Monday);
                await ProcessDayAsync(definition.Tuesday, DayOfWeek.Tuesday);
                await ProcessDayAsync(definition.Thursday, DayOfWeek.Thursday);
                await ProcessDayAsync(definition.Wenesday, DayOfWeek.Wednesday);
                await ProcessDayAsync(definition.Friday, DayOfWeek.Friday);
                await ProcessDayAsync(definition.Saturday, DayOfWeek.Saturday);
                await ProcessDayAsync(definition.Sunday, DayOfWeek.Sunday);
                // The definitions were loaded without tracking, so each one is handed to EditAsync
                // to bring its changed days into the commit below.
                await context.ScheduleDefinition.EditAsync(definition);
            }
            await context.CommitAsync();
        }

        private static async Task ProcessDayAsync(ScheduleDay day, DayOfWeek dayOfWeek)
        {
            // Null days and days of any other type are left unchanged. A HoursRange day with Start
            // 8:00 and End 16:00 gets TimeRanges holding the single range 8:00 to 16:00, which
            // replaces any earlier list. A missing Start or End becomes its type's default value.
            if (day?.DayType == Shared.ScheduleDayType.HoursRange)
            {
                day.TimeRanges = new List<ScheduleDayTimeRange>() {
                    new ScheduleDayTimeRange() {
                        Start = day.Start.GetValueOrDefault(),
                        End = day.End.GetValueOrDefault()
                    }
                };
            }
        }
    }
}
