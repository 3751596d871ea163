/*
 * Records the current UTC time as the LastIssueStatusAggregationTime configuration value, adding
 * it or updating it. DateTime.ToString() formats the time with the current culture.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class LastIssueStatusAggregationTimeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            await context.Configuration.AddOrUpdateConfiguration(ConfigurationKey.LastIssueStatusAggregationTime, DateTime.UtcNow.ToString());
        }
    }
}
