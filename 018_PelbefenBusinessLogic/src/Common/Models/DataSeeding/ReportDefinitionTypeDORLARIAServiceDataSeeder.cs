/*
 * Adds one custom report type for issues, with a bracketed prefix in its titles, and commits it.
 * No existence check runs, so each run adds it again.
 */
using Pelbefen.Shared.Common;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportDefinitionTypeDORLARIAServiceDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The German-position title repeats the English text.
        ReportDefinitionType report = ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.Custom, BusinessObjectType.Issue,
            ChartReportModule.Issues, nameof(SystemReportDefinitionTypeCode.DORLARIAService), "[DORLARIA] Service activity report",
            "[DORLARIA] Raport działań serwisowych",
            "[DORLARIA] Service activity report",
            SystemReportDefinitionTypeCode.DORLARIAService);

        await context.ReportDefinitionTypeRepository.AddAsync(report);
        await context.CommitAsync();
    }
}
