using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Sets icon to reports with missing icon (counter type report)
    /// </summary>
    public class SetMissingIconForCounterReportsDataSeeder : IDataSeeder
    {
        /// <summary>
        /// The selection and icon choice are made inside the repository; this seeder only commits.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            await context.ReportDefinitionRepository.SetMissingIconForCounterReports();
            await context.CommitAsync();
        }
    }
}
