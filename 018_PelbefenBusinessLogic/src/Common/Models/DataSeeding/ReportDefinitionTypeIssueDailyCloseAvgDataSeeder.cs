/*
 * Adds the custom issue report type for the average daily number of closed tickets, but only when
 * no type with its system code is stored yet.
 */
using Pelbefen.Shared.Common;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportDefinitionTypeIssueDailyCloseAvgDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The entity is built before the existence check; when the check finds a match, the entity
        // is simply discarded.
        ReportDefinitionType report = ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.Custom, BusinessObjectType.Issue,
            ChartReportModule.Issues, nameof(SystemReportDefinitionTypeCode.IssueDailyCloseAvg), "Average daily number of closed tickets",
            "Średnia dzienna liczba zamkniętych zgłoszeń",
            "Durchschnittliche tägliche Anzahl geschlossener Tickets",
            SystemReportDefinitionTypeCode.IssueDailyCloseAvg);

        if (!await context.ReportDefinitionTypeRepository.ExistsBySystemCode(SystemReportDefinitionTypeCode.IssueDailyCloseAvg))
        {
            await context.ReportDefinitionTypeRepository.AddAsync(report);
            // The commit sits inside the branch, so a run that finds the type already stored saves
            // nothing.
            await context.CommitAsync();
        }
    }
}
