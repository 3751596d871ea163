/*
 * Looks up the IDs of every report definition of the issues-renewals system type, then sets the
 * expiration date as their aggregate field.
 */
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class ReportDefinitionSetAggregateFieldForRenewalsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var guids = await context.ReportDefinitionRepository.GetAllIdsForReportType(SystemReportDefinitionTypeCode.IssuesRenewals);
            // The spread collection expression copies the fetched IDs into the collection type
            // that SetAggregateField takes.
            await context.ReportDefinitionRepository.SetAggregateField(Aggregate.ExpirationDate, [.. guids]);
        }
    }
}
