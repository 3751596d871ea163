using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Add configuration which toggles between old and hew behaviors for status grid column calculations
    /// </summary>
    public class ShowIssueStatusAggregationTimeColumnsOnGridDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Stored as the text of false, so the older column calculation stays on until changed.
            await context.Configuration.AddOrUpdateConfiguration(ConfigurationKey.ShowIssueStatusAggregationTimeColumnsOnGrid, bool.FalseString, null);
        }
    }
}
