/*
 * Seeds five counter reports for asset management. Each report counts assets of one CI type that
 * have a given field filled in: workstations by serial, inventory and part number, and mobile
 * devices by IMSI and IMEI number. SeedDataAsync stores the context and calls the five seeding
 * methods in turn, and each of them passes its four titles, the field and the CI type to
 * SeedCITypeDuplicateForField. That method resolves the CI type id, builds and serializes the
 * report parameters, and saves a ReportDefinition from CreateReportDefinition, committing once per
 * report.
 */
using Pelbefen.Shared.Dashboards;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using System;
using System.Threading.Tasks;
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PredefinedAssetReportDuplicateDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Holds the context for the helper methods; it is set only in SeedDataAsync, so the
        /// helpers must not run before that.
        /// </summary>
        private DAOContext _context;
        public async Task SeedDataAsync(DAOContext context)
        {
            _context = context;
            // Each call commits its own report, so if a later call fails, the reports already
            // committed stay in place.
            await SeedWorkstationDuplicateSerialNo();
            await SeedWorkstationDuplicateInventoryNo();
            await SeedWorkstationDuplicatePN();
            await SeedMobileDeviceDuplicateForIMSINo();
            await SeedMobileDeviceDuplicateForIMEINo();
        }

        private async Task SeedWorkstationDuplicateSerialNo()
        {
            // The four titles are passed in Polish, English, German, Spanish order, which is the
            // order SeedCITypeDuplicateForField and GetReportTitle take them in.
            string title = "Duplikaty stacji roboczych względem numeru seryjnego";
            string title2 = "Duplicates of workstations relative to the serial number";
            string title3 = "Duplikate von Workstations relativ zur Seriennummer";
            await SeedCITypeDuplicateForField(title, title2, title3, "Duplicados de estaciones de trabajo por número de serie", "SerialNo", SystemAssetCITypeCode.Workstation, "Workstation");
        }
        private async Task SeedWorkstationDuplicateInventoryNo()
        {
            string title = "Duplikaty stacji roboczych względem numeru inwentaryzacyjnego";
            string title2 = "Duplicates of workstations relative to the inventory number";
            string title3 = "Duplikate von Arbeitsplätzen im Verhältnis zur Inventarnummer";
            await SeedCITypeDuplicateForField(title, title2, title3, "Duplicados de estaciones de trabajo por número de inventario", "InventoryNo", SystemAssetCITypeCode.Workstation, "Workstation");
        }
        private async Task SeedWorkstationDuplicatePN()
        {
            string title = "Duplikaty stacji roboczych względem numeru P/N";
            string title2 = "Duplicates of workstations relative to the P/N number";
            string title3 = "Duplikate von Arbeitsplätzen im Verhältnis zur P/N";
            await SeedCITypeDuplicateForField(title, title2, title3, "Duplicados de estaciones de trabajo por número P/N", "PartNo", SystemAssetCITypeCode.Workstation, "Workstation");
        }
        private async Task SeedMobileDeviceDuplicateForIMSINo()
        {
            string title = "Duplikaty urządzeń mobilnych względem IMSI number";
            string title2 = "Duplicate mobile devices relative to IMSI number";
            string title3 = "Duplizieren Sie mobile Geräte anhand der IMSI-Nummer";
            await SeedCITypeDuplicateForField(title, title2, title3, "Duplicados de dispositivos móviles por número IMSI", "IMSINo", SystemAssetCITypeCode.MobileDevice, "MobileDevice");
        }
        private async Task SeedMobileDeviceDuplicateForIMEINo()
        {
            string title = "Duplikaty urządzeń mobilnych względem IMEI number";
            string title2 = "Duplicate mobile devices relative to IMEI number";
            string title3 = "Duplizieren Sie mobile Geräte anhand der IMEI-Nummer";
            await SeedCITypeDuplicateForField(title, title2, title3, "Duplicados de dispositivos móviles por número IMEI", "IMEINo", SystemAssetCITypeCode.MobileDevice, "MobileDevice");
        }

        private async Task SeedCITypeDuplicateForField(string namePl, string nameEn, string nameDe, string nameEs, string field, Guid ciTypeCode, string ciName)
        {
            // Only the title for the user's language goes into the parameters, while the report
            // name keeps all four translations.
            var title = GetReportTitle(namePl, nameEn, nameDe, nameEs);

            // Filters is a template whose {0} and {1} are filled below with Replace, because
            // string.Format would reject this text: its JSON braces are not doubled.
            // AggregateField takes the checked field, and every other value is the same for all
            // five reports.
            var reportParams = new ReportDefinitionDataParams
            {
                CategoryField = "AssetTypeId",
                MetricsItem = "ASSET",
                Name = "Typ zasobu",
                Title = title,
                Filters = "{\"logic\":\"and\",\"filters\":[{\"field\":\"HorizonFilter.AssetTypeId\",\"value\":[{\"Id\":\"{0}\"}],\"operator\":\"eq\"},{\"field\":\"HorizonFilter.{1}\",\"value\":\"\",\"operator\":\"isnotnull\"}]}",
                Text = "Licznik",
                Color = "3f6ba1",
                Icon = "fa-user-chart",
                CategoryFieldTitle = "Typ zasobu",
                FieldTitle = "Typ zasobu",
                MetricsItemTitle = "Ilość Zasób",
                AggregateField = field
            };
            // The CI type is looked up by system code; when none matches, no report is added and
            // nothing is committed.
            Guid? ciTypeId = await _context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(ciTypeCode);
            if (ciTypeId != null)
            {
                // For SerialNo, the filter becomes AssetTypeId eq the found id and
                // HorizonFilter.SerialNo isnotnull, so only assets of that type that have a serial
                // number are counted.
                reportParams.Filters = reportParams.Filters.Replace("{0}", ciTypeId.ToString());
                reportParams.Filters = reportParams.Filters.Replace("{1}", field);
                // For Workstation and SerialNo, the name is
                // WorkstationDuplicateRelativeToSerialNo, which CreateReportDefinition turns into
                // the key ReportDefinition_WorkstationDuplicateRelativeToSerialNo_Name.
                var report = CreateReportDefinition(ciName + "DuplicateRelativeTo" + field, namePl, nameEn, nameDe, nameEs, JsonConvert.SerializeObject(reportParams));
                await _context.ReportDefinitionRepository.AddAsync(report);
                await _context.CommitAsync();
            }
        }

        /// <summary>
        /// Wraps the names in a system translation, passing English first and then Polish, German
        /// and Spanish. It stamps the report with a new id, the context's DralaDexId, a counter
        /// chart in the asset management module and the user-defined report type.
        /// </summary>
        private ReportDefinition CreateReportDefinition(string name, string namePl, string nameEn, string nameDe, string nameEs, string dataParameters)
        {
            ReportDefinition report = new ReportDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                Name = Translation.CreateSystem("ReportDefinition_" + name + "_Name", nameEn, namePl, nameDe, nameEs),
                Description = "...",
                ChartType = ChartType.Counter,
                Module = ChartReportModule.AssetManagement,
                ReportType = (int)Pelbefen.Shared.Reports.ReportTypeEnum.UserDefined,
                DataParameters = dataParameters
            };
            return report;
        }
        /// <summary>
        /// Picks the title for the user's language; any language other than these four falls back
        /// to English.
        /// </summary>
        private string GetReportTitle(string namePL, string nameEN, string reportNameDE, string reportNameEs)
        {
            if (_context.UserLanguage == LanguageCode.PL_PL) return namePL;
            else if (_context.UserLanguage == LanguageCode.EN_US) return nameEN;
            else if (_context.UserLanguage == LanguageCode.DE_DE) return reportNameDE;
            else if (_context.UserLanguage == LanguageCode.ES_ES) return reportNameEs;
            else return nameEN;
        }
    }
}
