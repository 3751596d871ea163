/*
 * Adds the questionnaire value report type for issues, with its own ReportTypeEnum value and a
 * trailing false argument, unless its system code is already stored.
 */
using Pelbefen.Shared.Common;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportTypeIssueQuestionnaireValueDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Because the check runs before the entity is built, a run that finds the type returns
        // without creating anything.
        if (await context.ReportDefinitionTypeRepository.ExistsBySystemCode(SystemReportDefinitionTypeCode.IssueQuestionnaireValue))
        {
            return;
        }

        ReportDefinitionType report = ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.IssueQuestionnaireValue,
    BusinessObjectType.Issue,
    ChartReportModule.Issues, nameof(SystemReportDefinitionTypeCode.IssueQuestionnaireValue), "Number/% of questionnaire value",
    "Liczba/% ocen w ankietach",
    "Anzahl/% des Fragebogenwertes",
    SystemReportDefinitionTypeCode.IssueQuestionnaireValue,
        false);

        // The add and commit run only on the path where the code was absent.
        await context.ReportDefinitionTypeRepository.AddAsync(report);
        await context.CommitAsync();
    }
}
