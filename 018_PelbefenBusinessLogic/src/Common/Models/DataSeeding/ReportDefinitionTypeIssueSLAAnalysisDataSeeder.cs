/*
 * Adds the custom issue SLA analysis report type unless a type with the same system code is
 * already stored.
 */
using Pelbefen.Shared.Common;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportDefinitionTypeIssueSLAAnalysisDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The entity is built before the check, so it is constructed on every run, even when the
        // early return below drops it.
        ReportDefinitionType r = ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.Custom, BusinessObjectType.Issue,
        ChartReportModule.Issues, nameof(SystemReportDefinitionTypeCode.IssueSLAAnalysis),
        "Issue SLA Analysis",
            "Analiza SLA",
            "SLA-Analyse durchführen",
            SystemReportDefinitionTypeCode.IssueSLAAnalysis);
        if (await context.ReportDefinitionTypeRepository.ExistsBySystemCode(SystemReportDefinitionTypeCode.IssueSLAAnalysis))
        {
            return;
        }

        // This line is reached only when no stored type has this code yet.
        await context.ReportDefinitionTypeRepository.AddAsync(r);
        await context.CommitAsync();
    }
}
