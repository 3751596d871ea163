/*
 * Adds one custom report type for the Document business object in the Document chart module and
 * commits it; it is the only type here outside Issues and AssetManagement.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;
using System.Resources;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportTypeDocumentLanveNoSummaryDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The call takes three titles, in English, Polish and German, followed by the
        // DocumentLanveNoSummary system code. Nothing checks whether that code is already stored.
        ReportDefinitionType report = ReportDefinitionType.CreateSystem(context.DralaDexId, Shared.Reports.ReportTypeEnum.Custom,
            Shared.Common.BusinessObjectType.Document, Shared.ChartReportModule.Document, nameof(SystemReportDefinitionTypeCode.DocumentLanveNoSummary), "Rodzina+ summary",
            "Podsumowanie kart rodzina+",
            "Rodzina+ Familie", SystemReportDefinitionTypeCode.DocumentLanveNoSummary);

        await context.ReportDefinitionTypeRepository.AddAsync(report);
        await context.CommitAsync();
    }
}
