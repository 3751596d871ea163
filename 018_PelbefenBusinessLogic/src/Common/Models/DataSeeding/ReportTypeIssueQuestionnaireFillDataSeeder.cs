/*
 * Adds the report type that compares filled questionnaires with the number of issues, using its
 * own ReportTypeEnum value rather than Custom, and saves it with one commit.
 */
using Pelbefen.Shared.Common;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportTypeIssueQuestionnaireFillDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The list holds a single entry. Any further types appended here would be added by the
        // same loop and stored by the same commit.
        List<ReportDefinitionType> reports = new List<ReportDefinitionType>
        {
            ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.IssueQuestionnaireFilledRelatedToNotFilled, BusinessObjectType.Issue,
                ChartReportModule.Issues, nameof(SystemReportDefinitionTypeCode.IssueQuestionnaireFilledRelatedToNotFilled), "Number/% of completed questionnaires compared to the number of applications",
                    "Liczba/% wypełnionych ankiet względem liczby zgłoszeń",
                    "Anzahl/% der ausgefüllten Fragebögen im Vergleich zur Anzahl der Bewerbungen",
                    SystemReportDefinitionTypeCode.IssueQuestionnaireFilledRelatedToNotFilled,
                    false)
        };

        foreach (ReportDefinitionType report in reports)
        {
            await context.ReportDefinitionTypeRepository.AddAsync(report);
        }

        await context.CommitAsync();
    }
}
