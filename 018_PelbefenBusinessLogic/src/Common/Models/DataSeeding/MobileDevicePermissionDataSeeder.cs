/*
 * Renames the permission found by the PossibilityToAddIssueType code. It then builds eight child
 * permissions through the private factory, all under the permission with the
 * FullAccessToMobileDeviceManagement code, and adds them. The rename and the additions share the
 * single CommitAsync in this method. Finally it passes to
 * MissingRolePermissionsService.AddForAdminRole a list of codes that mirrors, entry for entry and
 * in the same order, the codes of the eight new permissions.
 */
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Services;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class MobileDevicePermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // FirstOrDefault yields null when GetAll returns nothing for that code, and the next
            // line then throws NullReferenceException, so this permission must already exist.
            Permission existingPermission = (await context.Permissions.GetAll((int)PermissionCode.PossibilityToAddIssueType)).Data.FirstOrDefault();
            existingPermission.Name = "PossibilityToAddIssueTypeChange";
            await context.Permissions.EditAsync(existingPermission);

            // parentId.Value throws InvalidOperationException when no permission has the
            // FullAccessToMobileDeviceManagement code, and this happens before any new permission
            // is added.
            Guid? parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToMobileDeviceManagement);

            // Codes repeat across the eight permissions: one uses
            // FullAccessToMobileDeviceConfiguration, four use FullAccessToMobileDeviceManagement
            // and three use FullAccessToMobileDeviceTaks, so they carry only three distinct codes
            // and names.
            Permission MobileDeviceConfigurations = Create_MobileDeviceAssociationPermission(context, PermissionCode.FullAccessToMobileDeviceConfiguration, parentId.Value);
            Permission CRUD_MobileDeviceAssociation = Create_MobileDeviceAssociationPermission(context, PermissionCode.FullAccessToMobileDeviceManagement, parentId.Value);
            Permission CRUD_MobileDevicePreference = Create_MobileDeviceAssociationPermission(context, PermissionCode.FullAccessToMobileDeviceManagement, parentId.Value);
            Permission CRUD_MobileDeviceTag = Create_MobileDeviceAssociationPermission(context, PermissionCode.FullAccessToMobileDeviceManagement, parentId.Value);
            Permission CRUD_MobileDeviceTaskType = Create_MobileDeviceAssociationPermission(context, PermissionCode.FullAccessToMobileDeviceTaks, parentId.Value);
            Permission CRUD_MobileDeviceTaskPool = Create_MobileDeviceAssociationPermission(context, PermissionCode.FullAccessToMobileDeviceTaks, parentId.Value);
            Permission CRUD_MobileDeviceTaskState = Create_MobileDeviceAssociationPermission(context, PermissionCode.FullAccessToMobileDeviceTaks, parentId.Value);
            Permission Mobile_RemarkCategory = Create_MobileDeviceAssociationPermission(context, PermissionCode.FullAccessToMobileDeviceManagement, parentId.Value);





            await context.Permissions.AddAsync(MobileDeviceConfigurations);
            await context.Permissions.AddAsync(CRUD_MobileDeviceAssociation);
            await context.Permissions.AddAsync(CRUD_MobileDevicePreference);
            await context.Permissions.AddAsync(CRUD_MobileDeviceTag);
            await context.Permissions.AddAsync(CRUD_MobileDeviceTaskType);
            await context.Permissions.AddAsync(CRUD_MobileDeviceTaskPool);
            await context.Permissions.AddAsync(CRUD_MobileDeviceTaskState);
            await context.Permissions.AddAsync(Mobile_RemarkCategory);
            await context.CommitAsync();


            // The eight entries follow the order of the adds above: Configuration, Management
            // three times, Taks three times, then Management.
            await MissingRolePermissionsService.AddForAdminRole(context,
                [(int)PermissionCode.FullAccessToMobileDeviceConfiguration,
                (int)PermissionCode.FullAccessToMobileDeviceManagement,
                (int)PermissionCode.FullAccessToMobileDeviceManagement,
                (int)PermissionCode.FullAccessToMobileDeviceManagement,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceManagement
                ]);
        }

        /// <summary>
        /// Builds an unsaved Permission whose int code and name both come from the enum member,
        /// with context.DralaDexId passed through and null as the fourth argument; the context is
        /// only read here.
        /// </summary>
        private Permission Create_MobileDeviceAssociationPermission(DAOContext context, PermissionCode code, Guid parentId)
        {
            var permCode = (int)code;
            return new Permission(permCode, code.ToString(), context.DralaDexId, null) { ParentId = parentId };
        }
    }
}
