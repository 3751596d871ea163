/*
 * Adds one permission, with a single child, under the permission found by the
 * FullAccessToMobileDeviceConfiguration code. Parent and child carry that same code and name.
 * After committing them, it passes the code once to MissingRolePermissionsService.AddForAdminRole.
 * The class is internal, so only its own assembly can create it.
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
    internal class MobileDeviceUpdateConfigurationActionPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // .Value throws InvalidOperationException when no permission has this code, and this
            // happens before anything is added.
            Guid? parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToMobileDeviceConfiguration);
            Permission mobileDeviceActionConfigurations = new Permission((int)PermissionCode.FullAccessToMobileDeviceConfiguration, PermissionCode.FullAccessToMobileDeviceConfiguration.ToString(), context.DralaDexId, null)
            {
                ParentId = parentId.Value,
                Children = new List<Permission>()
                {
                    new Permission((int)PermissionCode.FullAccessToMobileDeviceConfiguration, PermissionCode.FullAccessToMobileDeviceConfiguration.ToString(), context.DralaDexId, null),
                }
            };

            await context.Permissions.AddAsync(mobileDeviceActionConfigurations);
            await context.CommitAsync();

            // A single code is passed for the two permissions created above.
            await MissingRolePermissionsService.AddForAdminRole(context, [(int)PermissionCode.FullAccessToMobileDeviceConfiguration]);
        }
    }
}
