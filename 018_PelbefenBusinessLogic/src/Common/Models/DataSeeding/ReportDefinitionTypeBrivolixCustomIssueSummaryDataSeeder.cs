/*
 * Registers three custom issue report types for the Issues module and saves them together. Each
 * type is built by ReportDefinitionType.CreateSystem with the context's DralaDexId and has
 * English, Polish and German titles. All three are added through the report definition type
 * repository and stored with one commit. Nothing is looked up first, so every run adds all three.
 */
using Pelbefen.Shared.Common;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportDefinitionTypeBrivolixCustomIssueSummaryDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Each entry passes, in order, the owner id, report type, business object, module, name,
        // English, Polish and German titles, and system code. The third entry passes a literal
        // name whose text differs from its system code's identifier.
        List<ReportDefinitionType> reports = new List<ReportDefinitionType>
        {
            ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.Custom, BusinessObjectType.Issue,
                ChartReportModule.Issues, nameof(SystemReportDefinitionTypeCode.BrivolixIssueMonthlyReportSummary), "[Brivolix] Monthly report",
                "[Brivolix] Raport miesięczny",
                "[Brivolix] Monatsbericht",
                SystemReportDefinitionTypeCode.BrivolixIssueMonthlyReportSummary),

            ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.Custom, BusinessObjectType.Issue,
                ChartReportModule.Issues, nameof(SystemReportDefinitionTypeCode.BrivolixIssueCategorySummary), "[Brivolix] Tickets by category",
                "[Brivolix] Zgłoszenia wg kategorii",
                "[Brivolix] Tickets nach Kategorie",
                SystemReportDefinitionTypeCode.BrivolixIssueCategorySummary),

            ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.Custom, BusinessObjectType.Issue,
                ChartReportModule.Issues, "BrivolixIssueCategorySummaryCR", "[Brivolix] Tickets by CR category",
                "[Brivolix] Zgłoszenia wg kategorii CR",
                "[Brivolix] Tickets nach Kategorie CR",
                SystemReportDefinitionTypeCode.BrivolixIssueCRCategorySummary)
        };

        foreach (ReportDefinitionType report in reports)
        {
            await context.ReportDefinitionTypeRepository.AddAsync(report);
        }

        // The single commit after the loop stores all three together.
        await context.CommitAsync();
    }
}
