/*
 * Adds a user-defined report type for the Mascot business object in the desktop agents module. It
 * also adds a report-preview permission placed under the desktop agents management permission,
 * then commits both. After that it grants the admin role a listed permission code and clears the
 * agent type filter on each report definition in the desktop agents module.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Reports;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class InitialWindowsAgentReportDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            ReportDefinitionType rdtypeDAM = ReportDefinitionType.CreateSystem(context.DralaDexId, ReportTypeEnum.UserDefined, BusinessObjectType.Mascot, ChartReportModule.DesktopAgents, "UserDefined_DAM", "User defined", "Użytkownika", "Benutzerdefiniert", SystemReportDefinitionTypeCode.UserDefined);
            await context.ReportDefinitionTypeRepository.AddAsync(rdtypeDAM);

            // GetPermissionIdByCode returns a Guid?, and the value goes to CreateSystem unchanged,
            // so a missing parent gives a null parent id.
            Guid? reportParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToDesktopAgentsManagement);
            Permission permissionWindowsAgentReport = Permission.CreateSystem(PermissionCode.AccessToPreviewReportsList, reportParentId, context.DralaDexId);
            await context.Permissions.AddAsync(permissionWindowsAgentReport);

            await context.CommitAsync();

            await MissingRolePermissionsService.AddForAdminRole(context, new List<int>() { 889 });

            var reports = await context.ReportDefinitionRepository.GetAllForModuleAsync(ChartReportModule.DesktopAgents);
            // No CommitAsync follows this loop within this method.
            foreach (var report in reports.Data)
            {
                await context.ReportDefinitionRepository.RemoveAgentTypeIdFilter(report.Id);
            }
        }
    }
}
