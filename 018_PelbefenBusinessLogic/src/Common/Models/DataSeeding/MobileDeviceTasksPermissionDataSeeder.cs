/*
 * Adds task permissions under the permission found by the FullAccessToMobileDeviceConfiguration
 * code. The first is a single permission from the private factory. The second is a parent holding
 * twenty-five children built inline. Every one of these twenty-seven permissions carries the
 * FullAccessToMobileDeviceTaks code and name. Both are added before one commit. After that,
 * MissingRolePermissionsService.AddForAdminRole receives twenty-seven copies of that code, one for
 * each permission created.
 */
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Services;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class MobileDeviceTasksPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Both top-level permissions hang under this id. .Value throws
            // InvalidOperationException when the lookup returns null, which happens before
            // anything is added.
            Guid? MobileDeviceConfigurationParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToMobileDeviceConfiguration);

            // The factory sets only ParentId. This permission is added right away but is saved
            // only by the commit that follows the second add.
            Permission Mobile_TaskProtocol = Create_MobileDeviceTaskPermission(context, PermissionCode.FullAccessToMobileDeviceTaks, MobileDeviceConfigurationParentId.Value);

            await context.Permissions.AddAsync(Mobile_TaskProtocol);


            // The parent takes its ParentId from the lookup, while its twenty-five children set no
            // ParentId of their own. They are tied to the tree only through this parent's Children
            // collection. Since every child shares the same code and name, code alone does not
            // tell the children apart.
            Permission MobileDevice_ValidateMaterial = new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null)
            {
                ParentId = MobileDeviceConfigurationParentId.Value,
                Children = new List<Permission>
                {
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceTaks, PermissionCode.FullAccessToMobileDeviceTaks.ToString(), context.DralaDexId, null),
                }
            };

            // This one commit saves the single permission together with the parent and its
            // children. It runs before AddForAdminRole, so the permissions are stored before their
            // codes are passed on.
            await context.Permissions.AddAsync(MobileDevice_ValidateMaterial);
            await context.CommitAsync();

            // Twenty-seven entries: one for the factory permission, one for the parent and
            // twenty-five for the children, all the same FullAccessToMobileDeviceTaks code.
            await MissingRolePermissionsService.AddForAdminRole(context,
               [(int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks,
                (int)PermissionCode.FullAccessToMobileDeviceTaks
                ]);
        }

        /// <summary>
        /// Same body as the factory in MobileDevicePermissionDataSeeder. For example,
        /// FullAccessToMobileDeviceTaks gives (int)FullAccessToMobileDeviceTaks as the code and
        /// "FullAccessToMobileDeviceTaks" as the name, with ParentId set to the given id and
        /// nothing saved.
        /// </summary>
        private Permission Create_MobileDeviceTaskPermission(DAOContext context, PermissionCode code, Guid parentId)
        {
            var permCode = (int)code;
            return new Permission(permCode, code.ToString(), context.DralaDexId, null) { ParentId = parentId };
        }
    }
}
