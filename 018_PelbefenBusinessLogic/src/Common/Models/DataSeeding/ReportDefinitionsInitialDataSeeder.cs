/*
 * Builds fifteen fixed report definitions for the Issues module and saves them through the data
 * context. The public entry point calls one long routine. For each report, that routine picks a
 * title from four translated names by the context's user language, places it into a JSON parameter
 * template, and passes the result to one of four small factory helpers. The helpers differ only in
 * ChartType, in ReportType, and in whether the caller chooses the chart type. Every definition is
 * built first, then all are added to the report repository, and the entry point commits once at
 * the end. The DAOContext is the only shared state: it supplies the user language, the DralaDexId
 * stamped on each row, and the repository.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds initial report definition data.
    /// Creates standard metrics and charts for the Issue module.
    /// </summary>
    public class ReportDefinitionsInitialDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Seeds initial report definitions for the Issue module.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // Runs the Issue seeding routine to completion before committing. That routine only
            // builds definitions and adds them, so nothing it added is saved by this method
            // without the commit below.
            await SeedIssueReportDefinitionsAsync(context);
            // A single commit for the whole set. It is reached only if every build and AddAsync
            // call succeeded, so an exception partway through the routine skips this commit.
            await context.CommitAsync();
        }


        #region Issue Report Definitions

        /// <summary>
        /// Builds the fifteen Issue definitions in a repeated four-step pattern and adds them to
        /// the repository without committing. Each block overwrites the shared name locals,
        /// resolves a title for the user language, fills that title into a JSON template, and calls
        /// a helper. Strings are passed by value, so reassigning the locals for the next block does
        /// not change the arguments an earlier helper call received. Adding a report takes both a
        /// build block and a matching AddAsync line at the end; a definition that is built but
        /// never added is not saved.
        /// </summary>
        private async Task SeedIssueReportDefinitionsAsync(DAOContext context)
        {
            // Shared scratch values reused by every block below. The empty initial values are
            // never read, because each block assigns all five before using them.
            string namePL = string.Empty, nameEN = string.Empty, nameDE = string.Empty, nameES = string.Empty, textToSet = string.Empty;

            namePL = "Nowe/zamknięte zgłoszenia w podziale na kategorie w bieżącym miesiącu";
            nameEN = "New/closed tickets by category in current month";
            nameDE = "Neue/geschlossene Tickets nach Kategorie im aktuellen Monat";
            nameES = "Tickets nuevos/cerrados por categoría en el mes actual";
            // Chooses the Title text for this report from the four names by context.UserLanguage;
            // for example, DE_DE gives the German line above. The choice is made once at seeding
            // time, so the Title embedded in DataParameters is fixed in that single language,
            // while the helper passes all four names into the Name translation.
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);

            // =====================================================================
            // 1. KPI: New/Closed Tickets by Category (Current Month)
            // =====================================================================
            string dp_newClosedTicketsByCategoryInCurrentMonth =
                "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Priorytet\",\"FieldTitle\":\"Priorytet\",\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"5\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}";

            // The Title placeholder is filled with string.Replace, not string.Format, because the
            // template is full of braces that Format would read as malformed format items and
            // reject. The inserted title is not JSON-escaped, so any name used here must stay free
            // of double quotes and backslashes, or DataParameters becomes invalid JSON. Filters is
            // itself a JSON document stored as an escaped string, with or-logic: a ticket matches
            // if its created date or its closed date falls in the current month.
            ReportDefinition newClosedTicketsByCategoryInCurrentMonthReport =
                CreateIsueMetric(
                    "NewClosedTicketsByCategoryInCurrentMonth",
                    namePL,
                    nameEN,
                    nameDE,
                    nameES,
                    dp_newClosedTicketsByCategoryInCurrentMonth.Replace("{0}", textToSet),
                    context);


            // Names for the second block. Apart from these four strings and the key name, the only
            // difference from the first block is the template's AggregateField value.
            namePL = ("Nowe/zamknięte zgłoszenia w podziale na opiekunów w bieżącym miesiącu");
            nameEN = "New/closed tickets by assignee persons in current month";
            nameDE = "Neue/geschlossene Tickets nach zugewiesener Person im aktuellen Monat";
            nameES = "Tickets nuevos/cerrados por responsables en el mes actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);


            // =====================================================================
            // 2. KPI: New/Closed Tickets by Assignee Person (Current Month)
            // =====================================================================
            string dp_newClosedTicketsByAssigneePersonInCurrentMonth =
               "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Priorytet\",\"FieldTitle\":\"Priorytet\",\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"6\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}";
            // Same helper as the first report, so the two stored rows differ in DataParameters
            // only by the title and by AggregateField "6" instead of "5". The numeric codes pass
            // through unchanged; editing one changes what the stored definition asks for, not
            // anything this class does.
            ReportDefinition newClosedTicketsByAssigneePersonInCurrentMonthReport =
                CreateIsueMetric(
                                "NewClosedTicketsByAssigneePersonInCurrentMonth",
                                namePL,
                                nameEN,
                                nameDE,
                                nameES,
                                dp_newClosedTicketsByAssigneePersonInCurrentMonth.Replace("{0}", textToSet),
                                context);


            // Third block, which uses the same template again but with AggregateField "7".
            namePL = "Nowe/zamknięte zgłoszenia w podziale na grupy opiekunów w bieżącym miesiącu";
            nameEN = "New/closed tickets by assignee groups in current month";
            nameDE = "Neue/geschlossene Tickets nach Beauftragtengruppen im aktuellen Monat";
            nameES = "Tickets nuevos/cerrados por grupos de responsables en el mes actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);

            // =====================================================================
            // 3. KPI: New/Closed Tickets by Assignee Group (Current Month)
            // =====================================================================
            string dp_newClosedTicketsByAssigneeGroupInCurrentMonth =
              "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Priorytet\",\"FieldTitle\":\"Priorytet\",\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"7\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}";

            // Completes the three per-month counter metrics built with CreateIsueMetric, all
            // sharing the same filters and fixed Polish labels.
            ReportDefinition newClosedTicketsByAssigneeGroupInCurrentMonthReport =
                CreateIsueMetric(
                                "NewClosedTicketsByAssigneeGroupInCurrentMonth",
                                namePL,
                                nameEN,
                                nameDE,
                                nameES,
                                dp_newClosedTicketsByAssigneeGroupInCurrentMonth.Replace("{0}", textToSet),
                                context);


            // First of three line charts. Its template sets IsGrouped to true and sets Name,
            // CategoryFieldTitle and FieldTitle to null, where the counter templates carry fixed
            // Polish labels.
            namePL = "Nowe/zamknięte zgłoszenia w czasie dla bieżącego miesiąca";
            nameEN = "New/closed tickets over time for current month";
            nameDE = "Neue/geschlossene Tickets im Laufe der Zeit für den aktuellen Monat";
            nameES = "Tickets nuevos/cerrados a lo largo del tiempo para el mes actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);

            // =====================================================================
            // 5. Chart: New/Closed Tickets Over Time (Current Month)
            // =====================================================================
            string dp_newClosedTicketsOverTimeInCurrentMonth =
              "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":null,\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":true,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"0\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}";
            // CreateIsueChart always stores ChartType.Line; unlike CreateAccountChart, the chart
            // type cannot be chosen at this call. This template uses AggregateField "0" with month
            // filters.
            ReportDefinition newClosedTicketsOverTimeInCurrentMonthReport =
                    CreateIsueChart(
                                  "NewClosedTicketsOverTimeInCurrentMonth",
                                  namePL,
                                  nameEN,
                                  nameDE,
                                  nameES,
                                   dp_newClosedTicketsOverTimeInCurrentMonth.Replace("{0}", textToSet),
                                context);


            // Quarter variant. The only template changes from the month chart are the operator
            // currentQuarter on both date filters and AggregateField "1".
            namePL = "Nowe/zamknięte zgłoszenia w czasie dla bieżącego kwartału";
            nameEN = "New/closed tickets over time for current quarter";
            nameDE = "Neue/geschlossene Tickets im Laufe der Zeit für das laufende Quartal";
            nameES = "Tickets nuevos/cerrados a lo largo del tiempo para el trimestre actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);

            // =====================================================================
            // 6. Chart: New/Closed Tickets Over Time (Current Quartal)
            // =====================================================================
            string dp_newClosedTicketsOverTimeInCurrentQuartal =
             "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":null,\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentQuarter\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentQuarter\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":true,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"1\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}";
            // Its Title is the quarter name resolved just above, not the month name, because
            // textToSet was reassigned before this template was filled.
            ReportDefinition newClosedTicketsOverTimeInCurrentQuartalReport =
                    CreateIsueChart(
                                 "NewClosedTicketsOverTimeInCurrentQuartal",
                                 namePL,
                                 nameEN,
                                 nameDE,
                                 nameES,
                                  dp_newClosedTicketsOverTimeInCurrentQuartal.Replace("{0}", textToSet),
                                 context);


            // Year variant, with currentYear on both date filters and AggregateField "2". Across
            // the three line charts, AggregateField goes 0, 1, 2 alongside the month, quarter and
            // year filters.
            namePL = "Nowe/zamknięte zgłoszenia w czasie dla bieżącego roku";
            nameEN = "New/closed tickets over time for current year";
            nameDE = "Neue/geschlossene Tickets im Laufe der Zeit für das laufende Jahr";
            nameES = "Tickets nuevos/cerrados a lo largo del tiempo para el año actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);

            // =====================================================================
            // 7. Chart: New/Closed Tickets Over Time (Current Year)
            // =====================================================================
            string dp_newClosedTicketsOverTimeInCurrentYear =
            "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":null,\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentYear\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentYear\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":true,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"2\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}";
            // Last of the three line charts. It is added together with the other ReportType 1
            // definitions in the add block below.
            ReportDefinition newClosedTicketsOverTimeInCurrentYearReport =
                    CreateIsueChart(
                                "NewClosedTicketsOverTimeInCurrentYear",
                                namePL,
                                nameEN,
                                nameDE,
                                nameES,
                                 dp_newClosedTicketsOverTimeInCurrentYear.Replace("{0}", textToSet),
                                context);


            // The next three blocks reuse the counter template shape but also set
            // SubAggregateField to "6". Their AggregateField follows the same 0, 1, 2 pattern as
            // the line charts for month, quarter and year; this month block uses "0".
            namePL = "Nowe/zamknięte zgłoszenia w czasie w podziale na opiekunów w bieżącym miesiącu";
            nameEN = "New/closed tickets over time by assignee persons in current month";
            nameDE = "Neue/geschlossene Tickets im Zeitverlauf nach zugewiesener Person im aktuellen Monat";
            nameES = "Tickets nuevos/cerrados a lo largo del tiempo por responsables en el mes actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);

            // =====================================================================
            // 8. KPI: New/Closed Tickets Over Time by Assignee Person (Current Month)
            // =====================================================================
            string dp_newClosedTicketsOverTimeByAssigneePersonInCurrentMonth =
           "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Priorytet\",\"FieldTitle\":\"Priorytet\",\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"0\",\"SubAggregateField\":\"6\",\"DateAggregate\":\"0\"}";
            ReportDefinition newClosedTicketsOverTimeByAssigneePersonInCurrentMonthReport =
              CreateIsueMetric(
                               "NewClosedTicketsOverTimeByAssigneePersonInCurrentMonth",
                               namePL,
                               nameEN,
                               nameDE,
                               nameES,
                               dp_newClosedTicketsOverTimeByAssigneePersonInCurrentMonth.Replace("{0}", textToSet),
                               context);


            // Quarter variant of the previous block, using currentQuarter filters and
            // AggregateField "1" with SubAggregateField "6".
            namePL = "Nowe/zamknięte zgłoszenia w czasie w podziale na opiekunów w bieżącym kwartale";
            nameEN = "New/closed tickets over time by assignee persons in current quarter";
            nameDE = "Neue/geschlossene Tickets im Zeitverlauf nach zuständiger Person im aktuellen Quartal";
            nameES = "Tickets nuevos/cerrados a lo largo del tiempo por responsables en el trimestre actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);

            // =====================================================================
            // 9. KPI: New/Closed Tickets Over Time by Assignee Person (Current Quarter)
            // =====================================================================
            string dp_newClosedTicketsOverTimeByAssigneePersonInCurrentQuarter =
              "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentQuarter\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentQuarter\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Priorytet\",\"FieldTitle\":\"Priorytet\",\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"1\",\"SubAggregateField\":\"6\",\"DateAggregate\":\"0\"}";
            // The key name passed here ends in "Report", so its translation key is
            // "ReportDefinition_NewClosedTicketsOverTimeByAssigneePersonInCurrentQuarterReport_Name".
            // Anything that looks up this translation by key must use that exact text.
            ReportDefinition newClosedTicketsOverTimeByAssigneePersonInCurrentQuarterReport =
                CreateIsueMetric(
                               "NewClosedTicketsOverTimeByAssigneePersonInCurrentQuarterReport",
                               namePL,
                               nameEN,
                               nameDE,
                               nameES,
                               dp_newClosedTicketsOverTimeByAssigneePersonInCurrentQuarter.Replace("{0}", textToSet),
                               context);


            // Year variant, using currentYear filters and AggregateField "2", still with
            // SubAggregateField "6".
            namePL = "Nowe/zamknięte zgłoszenia w czasie w podziale na opiekunów w bieżącym roku";
            nameEN = "New/closed tickets over time by assignee persons in current year";
            nameDE = "Neue/geschlossene Tickets im Laufe der Zeit nach zugewiesener Person im laufenden Jahr";
            nameES = "Tickets nuevos/cerrados a lo largo del tiempo por responsables en el año actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);

            // =====================================================================
            // 10. KPI: New/Closed Tickets Over Time by Assignee Person (Current Year)
            // =====================================================================
            string dp_newClosedTicketsOverTimeByAssigneePersonInCurrentYear =
              "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentYear\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentYear\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Priorytet\",\"FieldTitle\":\"Priorytet\",\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"2\",\"SubAggregateField\":\"6\",\"DateAggregate\":\"0\"}";
            // Like the month and quarter variants, this uses the metric helper, so it is stored as
            // ChartType.Counter with ReportType 1.
            ReportDefinition newClosedTicketsOverTimeByAssigneePersonInCurrentYearReport =
                CreateIsueMetric(
                               "NewClosedTicketsOverTimeByAssigneePersonInCurrentYear",
                               namePL,
                               nameEN,
                               nameDE,
                               nameES,
                               dp_newClosedTicketsOverTimeByAssigneePersonInCurrentYear.Replace("{0}", textToSet),
                               context);



            // Starts the six overdue definitions, all built with the ReportType 3 helpers. Their
            // templates use the same created-or-closed date filters as the earlier templates; the
            // helper sets what separates them in the stored row. This one has the same template as
            // the first report: AggregateField "5" with month filters.
            namePL = "Zgłoszenia przeterminowane w podziale na kategorie w bieżącym miesiącu";
            nameEN = "Overdue tickets by category in current month";
            nameDE = "Überfällige Tickets nach Kategorie im aktuellen Monat";
            nameES = "Tickets vencidos por categoría en el mes actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);
            // =====================================================================
            // 11. KPI: Overdue Tickets by Category (Current Month)
            // =====================================================================
            string dp_overdueTicketsByCategoryInCurrentMonth =
              "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Priorytet\",\"FieldTitle\":\"Priorytet\",\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"5\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}";
            // First of the two month overdue counters built with CreateAccountMetric.
            ReportDefinition overdueTicketsByCategoryInCurrentMonthReport =
          CreateAccountMetric(
                         "OverdueTicketsByCategoryInCurrentMonth",
                         namePL,
                         nameEN,
                         nameDE,
                         nameES,
                         dp_overdueTicketsByCategoryInCurrentMonth.Replace("{0}", textToSet),
                         context);


            // Month overdue by assignee: the template carries AggregateField "6", the same as the
            // second new/closed report.
            namePL = "Zgłoszenia przeterminowane w podziale na opiekunów w bieżącym miesiącu";
            nameEN = "Overdue tickets by assignee persons in current month";
            nameDE = "Überfällige Tickets nach zugewiesenen Personen im aktuellen Monat";
            nameES = "Tickets vencidos por responsables en el mes actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);

            // =====================================================================
            // 12. KPI: Overdue Tickets by Assignee Person (Current Month)
            // =====================================================================
            string dp_overdueTicketsByAssigneePersonInCurrentMonth =
             "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Priorytet\",\"FieldTitle\":\"Priorytet\",\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"6\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}";
            // Stored as ChartType.Counter with ReportType 3.
            ReportDefinition overdueTicketsByAssigneePersonInCurrentMonthReport =
          CreateAccountMetric(
                         "OverdueTicketsByAssigneePersonInCurrentMonth",
                         namePL,
                         nameEN,
                         nameDE,
                         nameES,
                         dp_overdueTicketsByAssigneePersonInCurrentMonth.Replace("{0}", textToSet),
                         context);


            // The priority variants use AggregateField "8" and leave CategoryFieldTitle and
            // FieldTitle null, unlike the other overdue templates, which fill them with a fixed
            // Polish label.
            namePL = "Zgłoszenia przeterminowane w podziale na priorytet w bieżącym miesiącu";
            nameEN = "Overdue tickets by priority in current month";
            nameDE = "Überfällige Tickets nach Priorität im aktuellen Monat";
            nameES = "Tickets vencidos por prioridad en el mes actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);

            // =====================================================================
            // 13. KPI: Overdue Tickets by Priority (Current Month)
            // =====================================================================
            string dp_overdueTicketsByPriorityInCurrentMonth =
              "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentMonth\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"8\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}";
            // One of only two calls that choose a chart type: ChartType.Bar is passed into
            // CreateAccountChart, which fixes ReportType at 3.
            ReportDefinition overdueTicketsByPriorityInCurrentMonthReport =
          CreateAccountChart(
                         "OverdueTicketsByPriorityInCurrentMonth",
                         namePL,
                         nameEN,
                         nameDE,
                         nameES,
                         dp_overdueTicketsByPriorityInCurrentMonth.Replace("{0}", textToSet),
                         ChartType.Bar,
                         context);


            // Quarter group of overdue reports. It has the same shapes as the month group, with
            // currentQuarter on both date filters and AggregateField "5" here.
            namePL = "Zgłoszenia przeterminowane w podziale na kategorie w bieżącym kwartale";
            nameEN = "Overdue tickets by category in current quarter";
            nameDE = "Überfällige Tickets nach Kategorie im aktuellen Quartal";
            nameES = "Tickets vencidos por categoría en el trimestre actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);


            // =====================================================================
            // 14. KPI: Overdue Tickets by Category ( Current Quartal)
            // =====================================================================
            string dp_overdueTicketsByCategoryInCurrentQuartal =
              "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentQuarter\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentQuarter\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Priorytet\",\"FieldTitle\":\"Priorytet\",\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"5\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}";
            // Stored as ChartType.Counter with ReportType 3.
            ReportDefinition overdueTicketsByCategoryInCurrentQuartalReport =
          CreateAccountMetric(
                         "OverdueTicketsByCategoryInCurrentQuartal",
                         namePL,
                         nameEN,
                         nameDE,
                         nameES,
                         dp_overdueTicketsByCategoryInCurrentQuartal.Replace("{0}", textToSet),
                         context);


            namePL = "Zgłoszenia przeterminowane w podziale na opiekunów w bieżącym kwartale";
            nameEN = "Overdue tickets by assignee persons in current quarter";
            nameDE = "Überfällige Tickets von zugewiesenen Personen im aktuellen Quartal";
            nameES = "Tickets vencidos por responsables en el trimestre actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);

            // =====================================================================
            // 14. KPI: Overdue Tickets by Assignee person ( Current Quartal)
            // =====================================================================
            string dp_overdueTicketsByAssigneePersonInCurrentQuartal =
              "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentQuarter\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentQuarter\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":\"Priorytet\",\"FieldTitle\":\"Priorytet\",\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"6\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}";
            // Stored as ChartType.Counter with ReportType 3; AggregateField "6" with quarter
            // filters.
            ReportDefinition overdueTicketsByAssigneePersonInCurrentQuartalReport =
          CreateAccountMetric(
                         "OverdueTicketsByAssigneePersonInCurrentQuartal",
                         namePL,
                         nameEN,
                         nameDE,
                         nameES,
                         dp_overdueTicketsByAssigneePersonInCurrentQuartal.Replace("{0}", textToSet),
                         context);



            // Quarter priority variant, using AggregateField "8" and currentQuarter filters. The
            // template variable is spelled with Quartal, but the key passed below uses Quarter,
            // and only the key affects the translation key.
            namePL = "Zgłoszenia przeterminowane w podziale na priorytet w bieżącym kwartale";
            nameEN = "Overdue tickets by priority in current quarter";
            nameDE = "Überfällige Tickets nach Priorität im aktuellen Quartal";
            nameES = "Tickets vencidos por prioridad en el trimestre actual";
            textToSet = GetTextToSetBasedOnUserLanguage(context, namePL, nameEN, nameDE, nameES);
            // =====================================================================
            // 15. KPI: Overdue Tickets by Priority (Current Quartal)
            // =====================================================================
            string dp_overdueTicketsByPriorityInCurrentQuartal =
                 "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"{0}\",\"Filters\":\"{\\\"logic\\\":\\\"or\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentQuarter\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"currentQuarter\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"Licznik\",\"Color\":\"#3f6ba1\",\"ForegroundColor\":null,\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"8\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}";
            // Second bar chart and the last definition built. Nothing is saved until the add calls
            // below run and the caller commits.
            ReportDefinition overdueTicketsByPriorityInCurrentQuarterReport =
          CreateAccountChart(
                         "OverdueTicketsByPriorityInCurrentQuarter",
                         namePL,
                         nameEN,
                         nameDE,
                         nameES,
                         dp_overdueTicketsByPriorityInCurrentQuartal.Replace("{0}", textToSet),
                         ChartType.Bar,
                         context);



            // Adds start only after every definition has been built, in a fixed order: the nine
            // ReportType 1 definitions first, then the overdue ones. No definition refers to
            // another, so the order only sets the sequence of calls. Each AddAsync is awaited
            // before the next starts, so the context never handles two adds at once.
            await context.ReportDefinitionRepository.AddAsync(newClosedTicketsByCategoryInCurrentMonthReport);
            await context.ReportDefinitionRepository.AddAsync(newClosedTicketsByAssigneePersonInCurrentMonthReport);
            await context.ReportDefinitionRepository.AddAsync(newClosedTicketsByAssigneeGroupInCurrentMonthReport);
            await context.ReportDefinitionRepository.AddAsync(newClosedTicketsOverTimeInCurrentMonthReport);
            await context.ReportDefinitionRepository.AddAsync(newClosedTicketsOverTimeInCurrentQuartalReport);
            await context.ReportDefinitionRepository.AddAsync(newClosedTicketsOverTimeInCurrentYearReport);
            await context.ReportDefinitionRepository.AddAsync(newClosedTicketsOverTimeByAssigneePersonInCurrentMonthReport);
            await context.ReportDefinitionRepository.AddAsync(newClosedTicketsOverTimeByAssigneePersonInCurrentQuarterReport);
            await context.ReportDefinitionRepository.AddAsync(newClosedTicketsOverTimeByAssigneePersonInCurrentYearReport);

            // Overdue definitions for the current month follow, with their two counters before the
            // bar chart.
            await context.ReportDefinitionRepository.AddAsync(overdueTicketsByCategoryInCurrentMonthReport);
            await context.ReportDefinitionRepository.AddAsync(overdueTicketsByAssigneePersonInCurrentMonthReport);
            await context.ReportDefinitionRepository.AddAsync(overdueTicketsByPriorityInCurrentMonthReport);

            // Then the overdue definitions for the current quarter, in the same counter, counter,
            // bar order as the month group.
            await context.ReportDefinitionRepository.AddAsync(overdueTicketsByCategoryInCurrentQuartalReport);
            await context.ReportDefinitionRepository.AddAsync(overdueTicketsByAssigneePersonInCurrentQuartalReport);
            await context.ReportDefinitionRepository.AddAsync(overdueTicketsByPriorityInCurrentQuarterReport);

        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Builds an Issue report stored as ChartType.Counter with ReportType 1. Each call creates a
        /// new Guid, so running the seeder again adds another full set rather than updating
        /// existing rows. The definition is bound to the context's DralaDexId, so seeding must
        /// run with that value already set for the intended horizon.
        /// </summary>
        private ReportDefinition CreateIsueMetric(
            string name,
            string namePL,
            string nameEN,
            string nameDE,
            string nameES,
            string dataParameters,
            DAOContext context)
        {
            // Sets the fields every Issue definition shares. The Name translation key is
            // "ReportDefinition_" + name + "_Name"; for example,
            // "NewClosedTicketsByCategoryInCurrentMonth" gives
            // "ReportDefinition_NewClosedTicketsByCategoryInCurrentMonth_Name". The translations
            // are passed in the order EN, PL, DE, ES, which differs from this method's PL, EN, DE,
            // ES parameter order, so keep that order when editing any helper. Description is the
            // literal "..." in every helper.
            return new ReportDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem($"ReportDefinition_{name}_Name", nameEN, namePL, nameDE, nameES),
                Description = "...",
                ChartType = ChartType.Counter,
                Module = ChartReportModule.Issues,
                ReportType = 1,
                DataParameters = dataParameters
            };
        }

        /// <summary>
        /// Same as CreateIsueMetric except that it stores ChartType.Line. It is called only for the
        /// three created-or-closed line charts.
        /// </summary>
        private ReportDefinition CreateIsueChart(
            string name,
            string namePL,
            string nameEN,
            string nameDE,
            string nameES,
            string dataParameters,
            DAOContext context)
        {
            // ReportType stays 1, as in the metric helper, so Issue chart and metric rows differ
            // only in ChartType, apart from their names and parameters.
            return new ReportDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem($"ReportDefinition_{name}_Name", nameEN, namePL, nameDE, nameES),
                Description = "...",
                ChartType = ChartType.Line,
                Module = ChartReportModule.Issues,
                ReportType = 1,
                DataParameters = dataParameters
            };
        }


        /// <summary>
        /// Builds counter definitions with ReportType 3. It is called for the four overdue
        /// counters, two per period.
        /// </summary>
        private ReportDefinition CreateAccountMetric(
            string name,
            string namePL,
            string nameEN,
            string nameDE,
            string nameES,
            string dataParameters,
            DAOContext context)
        {
            // DralaDexId is copied from the context, as in the other helpers.
            return new ReportDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem($"ReportDefinition_{name}_Name", nameEN, namePL, nameDE, nameES),
                Description = "...",
                ChartType = ChartType.Counter,
                Module = ChartReportModule.Issues,
                ReportType = 3,
                DataParameters = dataParameters
            };
        }

        /// <summary>
        /// The only helper whose chart type comes from the caller; both overdue priority reports
        /// pass ChartType.Bar. ReportType is fixed at 3, as in CreateAccountMetric.
        /// </summary>
        private ReportDefinition CreateAccountChart(
            string name,
            string namePL,
            string nameEN,
            string nameDE,
            string nameES,
            string dataParameters,
            ChartType chartType,
            DAOContext context)
        {
            // Nothing here checks chartType, so any ChartType value, Counter included, is stored
            // exactly as given.
            return new ReportDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem($"ReportDefinition_{name}_Name", nameEN, namePL, nameDE, nameES),
                Description = "...",
                ChartType = chartType,
                Module = ChartReportModule.Issues,
                ReportType = 3,
                DataParameters = dataParameters
            };
        }


        /// <summary>
        /// Maps the context's user language to one of the four names by checking PL_PL, EN_US,
        /// DE_DE and ES_ES in that order. Only these four exact codes are recognised. The result
        /// feeds only the Title placeholder in DataParameters, never the Name translation.
        /// </summary>
        private string GetTextToSetBasedOnUserLanguage(DAOContext context, string namePL, string nameEN, string nameDE, string nameES)
        {
            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                return namePL;
            }
            else if (context.UserLanguage == LanguageCode.EN_US)
            {
                return nameEN;
            }
            else if (context.UserLanguage == LanguageCode.DE_DE)
            {
                return nameDE;
            }
            else if (context.UserLanguage == LanguageCode.ES_ES)
            {
                return nameES;
            }
            else
            {
                // Fallback for any language other than the four handled above. Such a context gets
                // nameEN, the same text that EN_US receives, so the seeded titles are then in
                // English.
                return nameEN;
            }
        }


        #endregion
    }
}
