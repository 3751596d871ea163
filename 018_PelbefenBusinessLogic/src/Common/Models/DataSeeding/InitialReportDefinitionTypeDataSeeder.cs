/*
 * Builds seventeen system report definition types for the current DralaDexId, adds them one at a
 * time through the report definition type repository, and commits them in one CommitAsync call.
 * Each entry pairs a ReportTypeEnum with a business object type and a chart module. It also
 * carries a distinct identifier string, English, Polish and German display names, and a
 * SystemReportDefinitionTypeCode. Four entries share the UserDefined report type and code and
 * differ only in business object, module and identifier. That gives one user-defined type each for
 * asset management, issues, documents and desktop agents. The remaining thirteen are fixed reports
 * over assets, CMDB services, issues and persons.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds the built-in report definition types for the installation, each scoped to the
    /// context's DralaDexId and marked as a system type.
    /// </summary>
    public class InitialReportDefinitionTypeDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Nothing here looks up existing report definition types before adding. Every call hands
        /// all seventeen entries to the repository, tagged with context.DralaDexId.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // CreateSystem takes, in order: DralaDexId, report type, business object type, chart
            // module, identifier string, the English, Polish and German names, and the system
            // code. For example, the MTTF entry ties ReportTypeEnum.MTTF to
            // BusinessObjectType.Service in the CMDB module, with identifier "MTTF" and
            // SystemReportDefinitionTypeCode.MTTF.
            ReportDefinitionType[] types = new ReportDefinitionType[]
            {
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.UserDefined, BusinessObjectType.IssueTask, ChartReportModule.AssetManagement, "UserDefined_AM", "User defined", "Użytkownika", "Benutzerdefiniert", SystemReportDefinitionTypeCode.UserDefined),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.UserDefined, BusinessObjectType.Issue, ChartReportModule.Issues, "UserDefined_Issues", "User defined", "Użytkownika", "Benutzerdefiniert", SystemReportDefinitionTypeCode.UserDefined),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.UserDefined, BusinessObjectType.Document, ChartReportModule.Document, "UserDefined_Document", "User defined", "Użytkownika", "Benutzerdefiniert", SystemReportDefinitionTypeCode.UserDefined),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.UserDefined, BusinessObjectType.Agent, ChartReportModule.DesktopAgents, "UserDefined_Agent", "User defined", "Użytkownika", "Benutzerdefiniert", SystemReportDefinitionTypeCode.UserDefined),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.AssetDuplicate, BusinessObjectType.IssueTask, ChartReportModule.AssetManagement, "AssetDuplicate", "Asset duplicate", "Duplikaty zasobów", "Asset-Duplikat", SystemReportDefinitionTypeCode.AssetDuplicate),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.MTTF, BusinessObjectType.Service, ChartReportModule.CMDB, "MTTF", "MTTF (Mean time to failure)", "MTTF (Średni czas do wystąpienia awarii)", "MTTF (Mittlere Zeit bis zur Bewertung)", SystemReportDefinitionTypeCode.MTTF),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.MTBF, BusinessObjectType.Service, ChartReportModule.CMDB, "MTBF", "MTBF (Mean time between failures)", "MTBF (Średni czas bezawaryjnej pracy)", "MTBF (Mittlere Zeit zwischen Ausfällen)", SystemReportDefinitionTypeCode.MTBF),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.MTTR, BusinessObjectType.Service, ChartReportModule.CMDB, "MTTR", "MTTR (Mean time to repair)", "MTTR (Średni czas do naprawy)", "MTTR (Mittlere Reparaturzeit)", SystemReportDefinitionTypeCode.MTTR),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.IssuesOpenClose, BusinessObjectType.Issue, ChartReportModule.Issues, "IssuesOpenClose", "Issues open/close", "Nowe/zamknięte zgłoszenia", "Offene/Schließen von Problemen", SystemReportDefinitionTypeCode.IssuesOpenClose),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.IssuesRenewals, BusinessObjectType.Issue, ChartReportModule.Issues, "IssuesRenewals", "Issues renewals", "Wznowienia zgłoszeń", "Probleme Erneuerungen", SystemReportDefinitionTypeCode.IssuesRenewals),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.IssueSLAExpired, BusinessObjectType.Issue, ChartReportModule.Issues, "IssueSLAExpired", "Issues SLA expired in response/resolution", "Zgłoszenia przeterminowane w odpowiedzi/realizacji", "Probleme SLA abgelaufen als Antwort/Lösung", SystemReportDefinitionTypeCode.IssueSLAExpired),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.IssueSLAAverageTime, BusinessObjectType.Issue, ChartReportModule.Issues, "IssueSLAAverageTime", "Issue SLA avg time in response/resolution", "Średni czas odpowiedzi/realizacji", "Problem SLA avg Zeit in Antwort/Auflösung", SystemReportDefinitionTypeCode.IssueSLAAverageTime),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.IssuesOpenCloseSLAExpired, BusinessObjectType.Issue, ChartReportModule.Issues, "IssuesOpenCloseSLAExpired", "Issues open/closed and expired in response/resolution", "Nowe/zamknięte/przeterminowane zgłoszenia", "Offene/geschlossene und abgelaufene Probleme als Antwort/Lösung", SystemReportDefinitionTypeCode.IssuesOpenCloseSLAExpired),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.IssueSLAPercentage, BusinessObjectType.Issue, ChartReportModule.Issues, "IssueSLAPercentage", "Issue SLA percentage", "% zgłoszeń spełnionych w odpowiedzi/realizacji", "Ausgabe SLA-Prozentsatz", SystemReportDefinitionTypeCode.IssueSLAPercentage),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.IssueWorkTime, BusinessObjectType.Issue, ChartReportModule.Issues, "IssueWorkTime", "Issue work time", "Czas pracy", "Ausgabe von Arbeitszeit", SystemReportDefinitionTypeCode.IssueWorkTime),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.IssueWorkTimeGrouped, BusinessObjectType.Person, ChartReportModule.Issues, "IssueWorkTimeGrouped", "Issue work time for group and person", "Czas pracy per grupa i użytkownicy", "Arbeitszeit für Gruppe und Person ausgeben", SystemReportDefinitionTypeCode.IssueWorkTimeGrouped),
                ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.IssueWorkTimeGroupedByPersonInTime, BusinessObjectType.Person, ChartReportModule.Issues, "IssueWorkTimeGroupedByPersonInTime", "Issue work time grouped by person in time", "Czas pracy pogrupowany po osobach w czasie", "Geben Sie Arbeitszeiten zeitlich gruppiert nach Personen aus", SystemReportDefinitionTypeCode.IssueWorkTimeGroupedByPerson)
            };

            // Each add is awaited before the next starts, so the types reach the repository in
            // array order.
            foreach (var type in types)
            {
                await context.ReportDefinitionTypeRepository.AddAsync(type);
            }

            // A single CommitAsync follows the loop, so the seventeen adds are committed as one
            // batch rather than one commit per type.
            await context.CommitAsync();
        }
    }
}
