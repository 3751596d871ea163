/*
 * Adds the report type for work time grouped per person and per work type, with its own
 * ReportTypeEnum value and a trailing false argument, then commits it.
 */
using Pelbefen.Shared.Common;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportTypeWorkTimeGroupedPerPersonPerWorkTypeDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The business object is WorkLog while the module stays Issues. No existence check comes
        // before the add, so repeated runs add the type again.
        ReportDefinitionType r = ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.WorkTimeGroupedPerPersonPerWorkType,
            BusinessObjectType.WorkLog,
            ChartReportModule.Issues, nameof(SystemReportDefinitionTypeCode.WorkTimeGroupedPerPersonPerWorkType), "Work time grouped per person per type",
            "Czas pracy w podziale na osobę/typ czasu pracy",
            "Arbeitszeit gruppiert pro Person pro Typ", SystemReportDefinitionTypeCode.WorkTimeGroupedPerPersonPerWorkType,
            false);
        await context.ReportDefinitionTypeRepository.AddAsync(r);
        await context.CommitAsync();
    }
}
