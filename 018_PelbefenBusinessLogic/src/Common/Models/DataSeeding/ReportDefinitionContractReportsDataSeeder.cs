/*
 * Seeds six document-module report definitions and six dashboard widgets that show gross contract
 * values grouped by contract type or by contract kind, each for the current month, quarter and
 * year. It first looks up two ids by system code: the gross-value attribute and the contract
 * document type. These ids are substituted into JSON parameter templates for each report. Each
 * widget points to its report through the report's newly generated Id, so reports are built before
 * widgets. All twelve entities are added through the context's repositories and saved by one
 * CommitAsync call at the end.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

/// <summary>
/// Dodaje raporty i widgety dla modułu dokumentów typu umowa (ewidencja umów).
/// Obejmuje sumę wartości brutto umów wg typu i rodzaju w bieżącym miesiącu, kwartale i roku.
/// </summary>
public class ReportDefinitionContractReportsDataSeeder : IDataSeeder
{
    /// <summary>
    /// Runs in three phases: build reports, build widgets that reference them, then add and commit.
    /// CreateReport and CreateContractWidget are local functions declared at the end of this
    /// method, which C# allows to be called earlier. They capture context to stamp each entity with
    /// its DralaDexId.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // This id becomes the MetricsItem value in every report template, replacing the {0}
        // placeholder, so each chart aggregates this attribute. If the lookup returns null,
        // Nullable's ToString gives an empty string, and the placeholder is replaced with nothing
        // rather than an id.
        Guid? attributeIdDocumentGrossValue          = await context.AttributeDefinitionDAORepository
                                                                    .GetAttributeIdBySystemCode(SystemAttributeCode.DocumentGrossValue);
        // This id replaces {1}, the value of the HorizonFilter.DocumentTypeId "eq" filter, which
        // limits every report to contract documents. A null result is substituted as an empty
        // string, in the same way as the attribute id above.
        Guid? documentTypeIdDocumentTypeContract     = await context.DocumentTypeRepository
                                                                    .GetDocumentTypeIdBySystemCode(DocumentTypeCode.Contract);

        // ─────────────────────────────────────────────────────────────────────────
        // Raporty z parametrami ustawionymi na konkretne DocumentTypeId i zakres daty
        // ─────────────────────────────────────────────────────────────────────────
        ReportDefinition reportContractByTypesThisMonth =
            CreateReport("ReportDefinition_Document_ContractGrossValueSUMByTypesThisMonth",
                "Wartość umów(brutto) z podziałem na typ w bieżącym miesiącu",
                "Value of contracts (gross) by type in current month",
                "Wert der Verträge (brutto) nach Typ im aktuellen Monat",
                "Valor de los contratos (bruto) por tipo en el mes actual",
                "{\"CategoryField\":\"DocumentContractTypeValue\",\"Field\":null,\"Aggregate\":\"1\",\"MetricsItem\":\"{0}\",\"Name\":\"Typ dokumentu\",\"Title\":\"Wartość umów(brutto) z podziałem na typ w bieżącym miesiącu\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.DocumentTypeId\\\",\\\"value\\\":\\\"{1}\\\",\\\"operator\\\":\\\"eq\\\"},{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Typ umowy\",\"FieldTitle\":\"Typ umowy\",\"MetricsItemTitle\":\"Suma Wartość Brutto\",\"AggregateField\":null,\"SubAggregateField\":null,\"DateAggregate\":null}"
                    .Replace("{0}", attributeIdDocumentGrossValue.ToString())
                    .Replace("{1}", documentTypeIdDocumentTypeContract.ToString()));

        // Differs from the by-type month report only in CategoryField (DocumentContractKindValue
        // instead of DocumentContractTypeValue) and its titles. The placeholders are filled with
        // string.Replace rather than string.Format because the template's literal JSON braces
        // would make Format throw a FormatException. Replace swaps every occurrence, and each
        // placeholder appears once. The translated texts are passed in Polish, English, German,
        // Spanish order, and CreateReport reorders them to the English-first order that
        // Translation.CreateSystem takes.
        ReportDefinition reportContractByKindsThisMonth =
            CreateReport("ReportDefinition_Document_ContractGrossValueSUMByKindThisMonth",
                "Wartość umów(brutto) z podziałem na rodzaj w bieżącym miesiącu",
                "Value of contracts (gross) by kind in current month",
                "Wert der Verträge (brutto) nach Art im aktuellen Monat",
                "Valor de los contratos (bruto) por tipo en el mes actual",
                "{\"CategoryField\":\"DocumentContractKindValue\",\"Field\":null,\"Aggregate\":\"1\",\"MetricsItem\":\"{0}\",\"Name\":\"Rodzaj umowy\",\"Title\":\"Wartość umów(brutto) z podziałem na rodzaj w bieżącym miesiącu\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.DocumentTypeId\\\",\\\"value\\\":\\\"{1}\\\",\\\"operator\\\":\\\"eq\\\"},{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Rodzaj umowy\",\"FieldTitle\":\"Rodzaj umowy\",\"MetricsItemTitle\":\"Suma Wartość Brutto\",\"AggregateField\":null,\"SubAggregateField\":null,\"DateAggregate\":null}"
                    .Replace("{0}", attributeIdDocumentGrossValue.ToString())
                    .Replace("{1}", documentTypeIdDocumentTypeContract.ToString()));

        // The Filters value is a JSON document encoded as a string inside the outer JSON, hence
        // the triple-escaped quotes. Its CreatedDate filter uses the relative operator
        // currentQuarter with an empty value, so the date range is resolved whenever the report
        // runs, not when it is seeded.
        ReportDefinition reportContractByTypesThisQuarter =
            CreateReport("ReportDefinition_Document_ContractGrossValueSUMByTypesThisQuarter",
                "Wartość umów(brutto) z podziałem na typ w bieżącym kwartale",
                "Value of contracts (gross) by type in current quarter",
                "Wert der Verträge (brutto) nach Typ im aktuellen Quartal",
                "Valor de los contratos (bruto) por tipo en el trimestre actual",
                "{\"CategoryField\":\"DocumentContractTypeValue\",\"Field\":null,\"Aggregate\":\"1\",\"MetricsItem\":\"{0}\",\"Name\":\"Typ umowy\",\"Title\":\"Wartosc umów(brutto) z podzialem na typ w biezacym kwartale\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.DocumentTypeId\\\",\\\"value\\\":\\\"{1}\\\",\\\"operator\\\":\\\"eq\\\"},{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentQuarter\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Typ umowy\",\"FieldTitle\":\"Typ umowy\",\"MetricsItemTitle\":\"Suma Wartosc Brutto\",\"AggregateField\":null,\"SubAggregateField\":null,\"DateAggregate\":null}"
                    .Replace("{0}", attributeIdDocumentGrossValue.ToString())
                    .Replace("{1}", documentTypeIdDocumentTypeContract.ToString()));

        // Same shape as the by-type quarter report, with CategoryField switched to the contract
        // kind. The Name and Title inside DataParameters are stored separately from the translated
        // report name. Editing one does not change the other.
        ReportDefinition reportContractByKindsThisQuarter =
            CreateReport("ReportDefinition_Document_ContractGrossValueSUMByKindThisQuarter",
                "Wartość umów(brutto) z podziałem na rodzaj w bieżącym kwartale",
                "Value of contracts (gross) by kind in current quarter",
                "Wert der Verträge (brutto) nach Art im aktuellen Quartal",
                "Valor de los contratos (bruto) por tipo en el trimestre actual",
                "{\"CategoryField\":\"DocumentContractKindValue\",\"Field\":null,\"Aggregate\":\"1\",\"MetricsItem\":\"{0}\",\"Name\":\"Typ dokumentu\",\"Title\":\"Wartość umów(brutto) z podziałem na rodzaj w bieżącym kwartale\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.DocumentTypeId\\\",\\\"value\\\":\\\"{1}\\\",\\\"operator\\\":\\\"eq\\\"},{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentQuarter\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Rodzaj umowy\",\"FieldTitle\":\"Rodzaj umowy\",\"MetricsItemTitle\":\"Suma Wartość Brutto\",\"AggregateField\":null,\"SubAggregateField\":null,\"DateAggregate\":null}"
                    .Replace("{0}", attributeIdDocumentGrossValue.ToString())
                    .Replace("{1}", documentTypeIdDocumentTypeContract.ToString()));

        // Switching the CreatedDate operator to currentYear is the only filter change from the
        // month and quarter variants. The category, the aggregated attribute and the document-type
        // filter stay the same.
        ReportDefinition reportContractByTypesThisYear =
            CreateReport("ReportDefinition_Document_ContractGrossValueSUMByTypesThisYear",
                "Wartość umów(brutto) z podziałem na typ w bieżącym roku",
                "Value of contracts (gross) by type in the current year",
                "Wert der Verträge (brutto) nach Art im laufenden Jahr",
                "Valor de los contratos (bruto) por tipo en el año en curso",
                "{\"CategoryField\":\"DocumentContractTypeValue\",\"Field\":null,\"Aggregate\":\"1\",\"MetricsItem\":\"{0}\",\"Name\":\"Typ umowy\",\"Title\":\"Wartosc umów(brutto) z podzialem na typ w biezacym roku\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.DocumentTypeId\\\",\\\"value\\\":\\\"{1}\\\",\\\"operator\\\":\\\"eq\\\"},{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentYear\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Typ umowy\",\"FieldTitle\":\"Typ umowy\",\"MetricsItemTitle\":\"Suma Wartosc Brutto\",\"AggregateField\":null,\"SubAggregateField\":null,\"DateAggregate\":null}"
                    .Replace("{0}", attributeIdDocumentGrossValue.ToString())
                    .Replace("{1}", documentTypeIdDocumentTypeContract.ToString()));

        // Last of the six templates: grouped by contract kind and restricted to the current year.
        // All six reports use ChartType.Table and ChartReportModule.Document, which are set in
        // CreateReport rather than in these JSON strings.
        ReportDefinition reportContractByKindsThisYear =
            CreateReport("ReportDefinition_Document_ContractGrossValueSUMByKindThisYear",
                "Wartość umów(brutto) z podziałem na rodzaj w bieżącym roku",
                "Value of contracts (gross) by kind in the current year",
                "Wert der Verträge (brutto) nach Art im laufenden Jahr",
                "Valor de los contratos (bruto) por tipo en el año en curso",
                "{\"CategoryField\":\"DocumentContractKindValue\",\"Field\":null,\"Aggregate\":\"1\",\"MetricsItem\":\"{0}\",\"Name\":\"Rodzaj umowy\",\"Title\":\"Wartość umów(brutto) z podziałem na rodzaj w bieżącym roku\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.DocumentTypeId\\\",\\\"value\\\":\\\"{1}\\\",\\\"operator\\\":\\\"eq\\\"},{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentYear\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Rodzaj umowy\",\"FieldTitle\":\"Rodzaj umowy\",\"MetricsItemTitle\":\"Suma Wartość Brutto\",\"AggregateField\":null,\"SubAggregateField\":null,\"DateAggregate\":null}"
                    .Replace("{0}", attributeIdDocumentGrossValue.ToString())
                    .Replace("{1}", documentTypeIdDocumentTypeContract.ToString()));

        // ─────────────────────────────────────────────────────────────────────────
        // Widgety (IsUser = true)
        // ─────────────────────────────────────────────────────────────────────────
        WidgetDefinition widgetContractByTypesThisMonth =
            CreateContractWidget("Wartość umów(brutto) z podziałem na typ w bieżącym miesiącu",
                "Value of contracts (gross) by type in current month",
                "Wert der Verträge (brutto) nach Typ im aktuellen Monat",
                "Valor de los contratos (bruto) por tipo en el mes actual",
                reportContractByTypesThisMonth.Id);

        // The widget is tied to its report only by the Id passed here. CreateContractWidget writes
        // it into the widget's Parameters JSON as ReportId and into the widget title's translation
        // key. The report object must therefore keep this Id when it is saved below.
        WidgetDefinition widgetContractByKindsThisMonth =
            CreateContractWidget("Wartość umów(brutto) z podziałem na rodzaj w bieżącym miesiącu",
                "Value of contracts (gross) by kind in current month",
                "Wert der Verträge (brutto) nach Art im aktuellen Monat",
                "Valor de los contratos (bruto) por tipo en el mes actual",
                reportContractByKindsThisMonth.Id);

        // Links to the by-type quarter report. Its title texts match that report's translated
        // name, but they are stored in a separate translation under a key derived from the report
        // Id.
        WidgetDefinition widgetContractByTypesThisQuarter =
            CreateContractWidget("Wartość umów(brutto) z podziałem na typ w bieżącym kwartale",
                "Value of contracts (gross) by type in current quarter",
                "Wert der Verträge (brutto) nach Typ im aktuellen Quartal",
                "Valor de los contratos (bruto) por tipo en el trimestre actual",
                reportContractByTypesThisQuarter.Id);

        // Links to the by-kind quarter report. Like every widget here, it is created with IsUser
        // set to true and Type "ReportWidget".
        WidgetDefinition widgetContractByKindsThisQuarter =
            CreateContractWidget("Wartość umów(brutto) z podziałem na rodzaj w bieżącym kwartale",
                "Value of contracts (gross) by kind in current quarter",
                "Wert der Verträge (brutto) nach Art im aktuellen Quartal",
                "Valor de los contratos (bruto) por tipo en el trimestre actual",
                reportContractByKindsThisQuarter.Id);

        // Links to the by-type year report. Guid.NewGuid gives the widget its own Id, separate
        // from the report Id it references.
        WidgetDefinition widgetContractByTypesThisYear =
            CreateContractWidget("Wartość umów(brutto) z podziałem na typ w bieżącym roku",
                "Value of contracts (gross) by type in the current year",
                "Wert der Verträge (brutto) nach Art im laufenden Jahr",
                "Valor de los contratos (bruto) por tipo en el año en curso",
                reportContractByTypesThisYear.Id);

        // Links to the by-kind year report, the last of six widgets, one for each report.
        WidgetDefinition widgetContractByKindsThisYear =
            CreateContractWidget("Wartość umów(brutto) z podziałem na rodzaj w bieżącym roku",
                "Value of contracts (gross) by kind in the current year",
                "Wert der Verträge (brutto) nach Art im laufenden Jahr",
                "Valor de los contratos (bruto) por tipo en el año en curso",
                reportContractByKindsThisYear.Id);

        // ─────────────────────────────────────────────────────────────────────────
        // Zapis raportów i widgetów
        // ─────────────────────────────────────────────────────────────────────────
        await context.ReportDefinitionRepository.AddAsync(reportContractByTypesThisMonth);
        // Reports are added grouped by category: the three by-type periods first, then the three
        // by-kind periods, which differs from the order in which they were built above.
        await context.ReportDefinitionRepository.AddAsync(reportContractByTypesThisQuarter);
        await context.ReportDefinitionRepository.AddAsync(reportContractByTypesThisYear);
        await context.ReportDefinitionRepository.AddAsync(reportContractByKindsThisMonth);
        await context.ReportDefinitionRepository.AddAsync(reportContractByKindsThisQuarter);
        await context.ReportDefinitionRepository.AddAsync(reportContractByKindsThisYear);

        // Widgets are added after all reports, in the same type-then-kind order. Each holds its
        // report's Id only as text inside the Parameters JSON, not as a typed reference.
        await context.WidgetDefinitionRepository.AddAsync(widgetContractByTypesThisMonth);
        await context.WidgetDefinitionRepository.AddAsync(widgetContractByTypesThisQuarter);
        await context.WidgetDefinitionRepository.AddAsync(widgetContractByTypesThisYear);
        await context.WidgetDefinitionRepository.AddAsync(widgetContractByKindsThisMonth);
        await context.WidgetDefinitionRepository.AddAsync(widgetContractByKindsThisQuarter);
        await context.WidgetDefinitionRepository.AddAsync(widgetContractByKindsThisYear);

        // A single CommitAsync call follows all twelve AddAsync calls, so the reports and widgets
        // built above are saved in one step at the end of seeding.
        await context.CommitAsync();

        // ─────────────────────────────────────────────────────────────────────────
        // Helpers
        // ─────────────────────────────────────────────────────────────────────────

        /// <summary>Tworzy definicję raportu z wypełnionymi parametrami danych.</summary>
        ReportDefinition CreateReport(
            string  nameT, string namePl, string nameEn, string nameDe, string nameEs,
            string  dataParams)
            => new()
            {
                Id               = Guid.NewGuid(),
                DralaDexId  = context.DralaDexId,
                Name             = Translation.CreateSystem(nameT, nameEn, namePl, nameDe, nameEs),
                ChartType        = ChartType.Table,
                Module           = ChartReportModule.Document,
                DataParameters   = dataParams
            };

        /// <summary>Tworzy widget ReportWidget (IsUser = true) dla podanego raportu.</summary>
        WidgetDefinition CreateContractWidget(
            string titlePl, string titleEn, string titleDe, string titleEs,
            Guid   reportId)
            => new()
            {
                Id              = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Type            = "ReportWidget",
                Title           = Translation.CreateSystem($"WidgetDefinition_Report{reportId}_Title",
                    titleEn, titlePl, titleDe, titleEs),
                Parameters      = "{\"ReportId\":\"" + reportId + "\"}",
                IsUser          = true
            };
    }
}
