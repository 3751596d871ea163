/*
 * Sets the column list of every report definition of the IssueWorkTimeGroupedByPerson type to a
 * single WorkTime column, then commits the edits.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportTypeWorkTimeAddColumnsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var result = await context.ReportDefinitionRepository.GetAllForReportType(SystemReportDefinitionTypeCode.IssueWorkTimeGroupedByPerson);

        foreach (var r in result.Data)
        {
            try
            {
                // Each definition's JSON parameters are deserialized, the ColumnFields list is
                // replaced outright (for example ["A","B"] becomes ["WorkTime"]) and the result is
                // written back. An exception on one definition skips it, and the loop moves on to
                // the next.
                var parameters = JsonConvert.DeserializeObject<ReportDefinitionDataParams>(r.DataParameters);

                parameters.ColumnFields = new List<string> { "WorkTime" };

                r.DataParameters = JsonConvert.SerializeObject(parameters);

                await context.ReportDefinitionRepository.EditAsync(r);
            }
            catch
            {
            }
        }

        await context.CommitAsync();
    }
}
