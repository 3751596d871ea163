/*
 * Adds a custom SLA resolution report type for issues, with a bracketed prefix in its English,
 * Polish and German titles, then commits it.
 */
using Pelbefen.Shared.Common;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportDefinitionTypeTALBEDEXSlaResolution : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        ReportDefinitionType report = ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.Custom, BusinessObjectType.Issue,
            ChartReportModule.Issues, nameof(SystemReportDefinitionTypeCode.TALBEDEXSlaResolution), "[TalbeDex] SLA Resolution",
            "[TalbeDex] Raport realizacji SLA",
            "[TalbeDex] SLA-Implementierungsbericht",
            SystemReportDefinitionTypeCode.TALBEDEXSlaResolution);

        // The type is added without first looking up its system code, so repeated runs add it
        // again.
        await context.ReportDefinitionTypeRepository.AddAsync(report);
        await context.CommitAsync();
    }
}
