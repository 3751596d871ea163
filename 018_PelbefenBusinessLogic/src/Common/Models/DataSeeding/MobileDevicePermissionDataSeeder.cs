using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;
using BusinessLogicResources = Pelbefen.Resources.BusinessLogic.Resources;
using Pelbefen.BusinessLogic.Services;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds the mobile device configuration permissions under the Configurations node and grants
    /// them to the administrator role.
    /// </summary>
    public class MobileDevicePermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The PossibilityToAddIssueType permission must exist; an empty result leaves this
            // null and the rename below throws.
            Permission existingPermission = (await context.Permissions.GetAll((int)PermissionCode.PossibilityToAddIssueType)).Data.FirstOrDefault();
            existingPermission.Name = "PossibilityToAddIssueTypeChange";
            await context.Permissions.EditAsync(existingPermission);

            // The Configurations permission must already exist, or the Value access throws.
            Guid? parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.Configurations);

            Permission MobileDeviceConfigurations = Create_MobileDeviceAssociationPermission(context, PermissionCode.MobileDeviceConfigurations, parentId.Value);
            Permission CRUD_MobileDeviceAssociation = Create_MobileDeviceAssociationPermission(context, PermissionCode.CRUD_MobileDeviceAssociation, parentId.Value);
            Permission CRUD_MobileDevicePreference = Create_MobileDeviceAssociationPermission(context, PermissionCode.CRUD_MobileDevicePreference, parentId.Value);
            Permission CRUD_MobileDeviceTag = Create_MobileDeviceAssociationPermission(context, PermissionCode.CRUD_MobileDeviceTag, parentId.Value);
            Permission CRUD_MobileDeviceTaskType = Create_MobileDeviceAssociationPermission(context, PermissionCode.CRUD_MobileDeviceTaskType, parentId.Value);
            Permission CRUD_MobileDeviceTaskPool = Create_MobileDeviceAssociationPermission(context, PermissionCode.CRUD_MobileDeviceTaskPool, parentId.Value);
            Permission CRUD_MobileDeviceTaskState = Create_MobileDeviceAssociationPermission(context, PermissionCode.CRUD_MobileDeviceTaskState, parentId.Value);
            Permission Mobile_RemarkCategory = Create_MobileDeviceAssociationPermission(context, PermissionCode.Mobile_RemarkCategory, parentId.Value);





            // All eight permissions are added with no existence check, so running this seeder
            // twice adds duplicates.
            await context.Permissions.AddAsync(MobileDeviceConfigurations);
            await context.Permissions.AddAsync(CRUD_MobileDeviceAssociation);
            await context.Permissions.AddAsync(CRUD_MobileDevicePreference);
            await context.Permissions.AddAsync(CRUD_MobileDeviceTag);
            await context.Permissions.AddAsync(CRUD_MobileDeviceTaskType);
            await context.Permissions.AddAsync(CRUD_MobileDeviceTaskPool);
            await context.Permissions.AddAsync(CRUD_MobileDeviceTaskState);
            await context.Permissions.AddAsync(Mobile_RemarkCategory);
            // The commit must come before the role grant so the new permission codes can be found.
            await context.CommitAsync();


            await MissingRolePermissionsService.AddForAdminRole(context,
                [(int)PermissionCode.MobileDeviceConfigurations,
                (int)PermissionCode.CRUD_MobileDeviceAssociation,
                (int)PermissionCode.CRUD_MobileDevicePreference,
                (int)PermissionCode.CRUD_MobileDeviceTag,
                (int)PermissionCode.CRUD_MobileDeviceTaskType,
                (int)PermissionCode.CRUD_MobileDeviceTaskPool,
                (int)PermissionCode.CRUD_MobileDeviceTaskState,
                (int)PermissionCode.Mobile_RemarkCategory
                ]);
        }

        /// <summary>
        /// Builds a flat permission whose name is the enum member name and whose parent is the
        /// given node.
        /// </summary>
        private Permission Create_MobileDeviceAssociationPermission(DAOContext context, PermissionCode code, Guid parentId)
        {
            var permCode = (int)code;
            return new Permission(permCode, code.ToString(), context.DralaDexId, null) { ParentId = parentId };
        }
    }
}
