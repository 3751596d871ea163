/*
 * Registers three system report definition types for the Issues module: an assignee open and close
 * report, an assignee incident and request resolution summary, and a work time per work type
 * report. All three share ReportTypeEnum.AssigneePersonIncidentRequestSummary and differ in
 * business object type, key, names and system code. The loop puts each type through a check keyed
 * on its system code before AddAsync, and one commit follows.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AssigneePersonIncidentRequestSummaryReportTypeDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Each CreateSystem call takes a key, then English, Polish and German names, then the
        // system code; the third entry uses BusinessObjectType.WorkType where the others use None.
        var reportTypes = new List<ReportDefinitionType>(3)
        {
            ReportDefinitionType.CreateSystem(
                context.DralaDexId,
                ReportTypeEnum.AssigneePersonIncidentRequestSummary,
                BusinessObjectType.None,
                ChartReportModule.Issues,
                "SoltevoAssigneePersonIssueOpenClose",
                "[Soltevo] Assignee person issue open close",
                "[Soltevo] Przypisane/zrealizowane zgłoszenia dla technika",
                "[Soltevo] Zugewiesene/abgeschlossene Anfragen pro Erziehungsberechtigten",
                SystemReportDefinitionTypeCode.SoltevoAssigneePersonIssueOpenClose
            ),
            ReportDefinitionType.CreateSystem(
                context.DralaDexId,
                ReportTypeEnum.AssigneePersonIncidentRequestSummary,
                BusinessObjectType.None,
                ChartReportModule.Issues,
                "AssigneePersonIncidentRequestSummary",
                "Assignee Person incident/request resolution summary",
                "Podsumowanie realizacji zgłoszeń incydent/wniosek dla technika",
                "Zusammenfassung des Vorfalls/der Anfrage der zugewiesenen Person",
                SystemReportDefinitionTypeCode.AssigneePersonIncidentRequestSummary
            ),
            ReportDefinitionType.CreateSystem(
                context.DralaDexId,
                ReportTypeEnum.AssigneePersonIncidentRequestSummary,
                BusinessObjectType.WorkType,
                ChartReportModule.Issues,
                "IssueWorkTypeWorkTimeSummary",
                "[Soltevo] Work time per type",
                "[Soltevo] Raport czasu pracy per typ",
                "[Soltevo] Arbeitszeit pro Art",
                SystemReportDefinitionTypeCode.IssueWorkTypeWorkTimeSummary
            )
        };

        foreach (var reportType in reportTypes)
        {
            // Value throws if an entry's SystemCode is null, so every entry added to this list
            // must carry a system code.
            var exists = context.ReportDefinitionTypeRepository.GetBySystemCodeAsync(reportType.SystemCode!.Value);

            // add new report definition types
            if(exists == null )
            {
                // Nothing is saved until the commit after the loop.
                await context.ReportDefinitionTypeRepository.AddAsync(reportType);
            }
            
        }

        await context.CommitAsync();
    }
}
