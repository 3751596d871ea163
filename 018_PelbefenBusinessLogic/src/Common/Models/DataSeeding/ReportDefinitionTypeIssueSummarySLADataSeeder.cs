/*
 * Builds one system report type for issues in the Issues module and stores it with a single add
 * and commit.
 */
using Pelbefen.Shared.Common;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds the issue summary SLA type as ReportTypeEnum.IssueSummarySLA, unlike the NotDefined types
/// beside it.
/// </summary>
public class ReportDefinitionTypeIssueSummarySLADataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The arguments are the owner id, the report type, the Issue business object, the module,
        // a name taken from the code's identifier, English, Polish and German titles, and the
        // system code.
        ReportDefinitionType report = ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.IssueSummarySLA,
            BusinessObjectType.Issue,
            ChartReportModule.Issues, nameof(SystemReportDefinitionTypeCode.IssueSummarySLA), "Issue summary SLA",
            "Zestawienie realizacji zgłoszeń SLA",
            "Zusammenfassung des Problems SLA",
            SystemReportDefinitionTypeCode.IssueSummarySLA);

        // No existence check comes before the add, so every run stores the type again.
        await context.ReportDefinitionTypeRepository.AddAsync(report);
        await context.CommitAsync();
    }
}
