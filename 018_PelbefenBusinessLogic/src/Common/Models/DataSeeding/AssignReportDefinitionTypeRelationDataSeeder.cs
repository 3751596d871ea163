/*
 * Links each report definition to its report definition type. Asset management and CMDB reports
 * with no report type are first set to UserDefined; then the first type whose ReportType and
 * Module both match is assigned and the report is marked edited. Reports without a match are left
 * as they are, and one commit saves every edit.
 */
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AssignReportDefinitionTypeRelationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var reportTypes = (await context.ReportDefinitionTypeRepository.GetAllAsync()).Data;
        var reports = (await context.ReportDefinitionRepository.GetAllAsync()).Data;

        foreach (var reportDefinition in reports)
        {
            if(reportDefinition.ReportType == null)
            {
                // for seeding, so all Chart &  Matrix reports contains matching ReportType in order to assign type
                if(reportDefinition.Module == ChartReportModule.AssetManagement ||
                   reportDefinition.Module == ChartReportModule.CMDB)
                {
                    reportDefinition.ReportType = (int)ReportTypeEnum.UserDefined;
                }
            }

            // Module is compared as an int, so a CMDB report matches only a type whose Module
            // equals (int)ChartReportModule.CMDB.
            var reportDefinitionType = reportTypes.FirstOrDefault(x => x.ReportType == reportDefinition.ReportType &&
                                                                 x.Module == (int)reportDefinition.Module);
            if (reportDefinitionType != null )
            {
                reportDefinition.ReportDefinitionTypeId = reportDefinitionType.Id;
                await context.ReportDefinitionRepository.EditAsync(reportDefinition);
            }
        }

        // Save Changes
        await context.CommitAsync();
    }
}
