/*
 * Adds the currency attribute change report type, with English, Polish, German and Spanish titles,
 * for the Asset business object and the AssetManagement module, at most once.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportDefinitionTypeCurrencyAttributeChangeDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Returning early when a type with this system code already exists means repeated runs add
        // nothing.
        if (await context.ReportDefinitionTypeRepository.ExistsBySystemCode(SystemReportDefinitionTypeCode.CiCurrencyAttributeChange))
        {
            return;
        }

        // This call passes a fourth title, in Spanish, before the system code.
        ReportDefinitionType r = ReportDefinitionType.CreateSystem(context.DralaDexId, Shared.Reports.ReportTypeEnum.CiCurrencyAttributeChange,
        Shared.Common.BusinessObjectType.Asset, Shared.ChartReportModule.AssetManagement, nameof(SystemReportDefinitionTypeCode.CiCurrencyAttributeChange),
            "Currency attribute change in time",
            "Zmiana wartości pieniężnej w czasie",
            "Veränderungen des Zeitwerts des Geldes",
            "Cambios en el valor temporal del dinero", SystemReportDefinitionTypeCode.CiCurrencyAttributeChange);
        await context.ReportDefinitionTypeRepository.AddAsync(r);
        await context.CommitAsync();
    }
}
