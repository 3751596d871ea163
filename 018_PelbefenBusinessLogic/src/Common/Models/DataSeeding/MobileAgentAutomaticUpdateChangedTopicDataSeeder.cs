/*
 * Stores a newly generated Guid string under the mobile agent automatic update changed topic
 * configuration key, so each run supplies a different value.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;


namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class MobileAgentAutomaticUpdateChangedTopicDataSeeder : IDataSeeder
{
 public async Task SeedDataAsync(DAOContext context)
 {
  await context.Configuration.AddOrUpdateConfiguration(ConfigurationKey.MobileAgentAutomaticUpdateChangedTopic,
   Guid.NewGuid().ToString());
 }
}
