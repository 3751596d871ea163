/*
 * Multiplies the Interval of every minutely task scheduler definition by 60 and saves all changes
 * with one commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.TaskScheduler;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Shared.Scheduler;
using Pelbefen.Utilities.DataQueries;


namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class MigrateTaskSchedulerDefinitionsDataSeeder : IDataSeeder
{
 public async Task SeedDataAsync(DAOContext context)
 {
  // RecurenceOptions is requested with the query because the loop reads each definition's options.
  var definitions =
   (await context.TaskSchedulerDefinition.GetAllAsync(new DataQuery().AddWith("RecurenceOptions"))).Data;

  foreach (var item in definitions)
   if (item.RecurenceOptions.RecurenceType == RecurenceType.Minutely)
   {
    // For example, an Interval of 5 becomes 300; other recurrence types are left unchanged.
    item.RecurenceOptions.Interval *= 60;
    await context.TaskSchedulerDefinition.EditAsync(item);
   }

  await context.CommitAsync();
 }
}
