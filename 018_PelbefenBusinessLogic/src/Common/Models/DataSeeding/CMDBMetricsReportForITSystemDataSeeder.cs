/*
 * Adds three CMDB counter report definitions, MTTF, MTBF and MTTR, whose filter targets the IT
 * System configuration item type. SeedDataAsync fetches that CI type and picks UI texts by
 * context.UserLanguage. It builds each report's parameters with the local GetDataParameters,
 * serializes them with Newtonsoft and wraps them in a ReportDefinition through
 * CreateReportDefinition, then adds all three and commits once. Both local functions capture the
 * method's locals, so they must run after itSystem, choose and counter are set.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class CMDBMetricsReportForITSystemDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var assetCITypeTask = await context.AssetCITypesRepository.GetBySystemTypeCodeAsync(SystemAssetCITypeCode.ITSystem);

        // Takes the first IT System type returned. If none exists, itSystem is null and the first
        // GetDataParameters call throws a NullReferenceException at itSystem.Id, so no report is
        // added.
        var itSystem = assetCITypeTask.Data.FirstOrDefault();

        // English texts are the defaults. Only PL_PL and DE_DE replace them, so every other
        // language keeps these values.
        string choose = "Choose...";
        string counter = "Counter";

        string templatePl = "{0} for IT System.";
        if (context.UserLanguage == LanguageCode.PL_PL)
        {
            choose = "Wybierz...";
            counter = "Licznik";
            templatePl = "Wskaźnik {0} dla Systemów Informatycznych";
        }
        else if (context.UserLanguage == LanguageCode.DE_DE)
        {
            choose = "Wählen...";
            counter = "Schalter";
            templatePl = "Indikator {0} für IT-Systeme";
        }

        // Only the {0} placeholder is substituted, e.g. the English template gives the title "MTTF
        // for IT System." and the Polish one gives "Wskaźnik MTTF dla Systemów Informatycznych".
        var dataParametersMTTF = GetDataParameters(templatePl.Replace("{0}", "MTTF"));
        var dataParametersMTBF = GetDataParameters(templatePl.Replace("{0}", "MTBF"));
        var dataParametersMTTR = GetDataParameters(templatePl.Replace("{0}", "MTTR"));

        var mttf = CreateReportDefinition(
            "MTTF",
            "Wskaźnik MTTF (średni czas do wystąpienia awarii) dla Systemów Informatycznych",
            "MTTF (Mean time to failure) for IT System",
            "MTTF (Mittlere Zeit bis zum Ausfall) für IT-System",
            "MTTF (tiempo medio hasta el fallo) para sistemas informáticos",
            JsonConvert.SerializeObject(dataParametersMTTF),
            ReportTypeEnum.MTTF);

        var mtbf = CreateReportDefinition(
            "MTBF",
            "Wskaźnik MTBF (średni czas bezawaryjnej pracy) dla Systemów Informatycznych",
            "MTBF (Mean time between failures) for IT System",
            "MTBF (Mittlere Zeit zwischen Ausfällen) für IT-System",
            "MTBF (tiempo medio entre fallos) para sistemas informáticos",
            JsonConvert.SerializeObject(dataParametersMTBF),
            ReportTypeEnum.MTBF);

        var mttr = CreateReportDefinition(
            "MTTR",
            "Wskaźnik MTTR (średni czas do naprawy) dla Systemów Informatycznych",
            "MTTR (Mean time to repair) for IT System",
            "MTTR (Mittlere Reparaturzeit) für IT-System",
            "MTTR (tiempo medio de reparación) para sistemas informáticos",
            JsonConvert.SerializeObject(dataParametersMTTR),
            ReportTypeEnum.MTTR);

        await context.ReportDefinitionRepository.AddAsync(mttf);
        await context.ReportDefinitionRepository.AddAsync(mtbf);
        await context.ReportDefinitionRepository.AddAsync(mttr);

        await context.CommitAsync();

        // The short name only forms the translation key, e.g. "MTTF" gives
        // "ReportDefinition_MTTF_Name". The localized names are passed to Translation.CreateSystem
        // in English, Polish, German, Spanish order, which differs from this function's own
        // parameter order.
        ReportDefinition CreateReportDefinition(string name, string namePl, string nameEn, string nameDe, string nameEs, string dataParameters, ReportTypeEnum reportType)
        {
            return new ReportDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Domain.Entities.Translations.Translation.CreateSystem("ReportDefinition_" + name + "_Name", nameEn, namePl, nameDe, nameEs),
                Description = "...",
                ChartType = ChartType.Counter,
                Module = ChartReportModule.CMDB,
                ReportType = (int)reportType,
                DataParameters = dataParameters
            };
        }

        ReportDataParameters GetDataParameters(string title)
        {
            // Builds a one-condition "and" filter with operator eq on HorizonFilter.CITypeId and
            // puts the IT System type's Id in place of {0}. Each of the three reports therefore
            // gets the same type filter.
            string filters = "{\"logic\":\"and\",\"filters\":[{\"field\":\"HorizonFilter.CITypeId\",\"value\":[{\"Id\":\"{0}\"}],\"operator\":\"eq\"}]}".Replace("{0}", itSystem.Id.ToString());

            return new ReportDataParameters
            {
                MetricsItem = "ConfigurationItem",
                Name = choose,
                Title = title,
                Filters = filters,
                Text = counter,
                Color = "#3f6ba1",
                Icon = "fa-user-chart",
                CategoryFieldTitle = choose,
                FieldTitle = choose
            };
        }
    }
}
