/*
 * Adds the AccessToAssetConfigurationOthersMobileAplication permission under the
 * FullAccessToAssetConfiguration permission and commits it. It then grants the new permission's
 * code to the admin role through MissingRolePermissionsService.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddPermissionAccessToAssetConfigurationOthersMobileAplicationDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		var permissionId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToAssetConfiguration);
		var fullAccessPermission = Permission.CreateSystem(PermissionCode.AccessToAssetConfigurationOthersMobileAplication, permissionId, context.DralaDexId);
		await context.Permissions.AddAsync(fullAccessPermission);
		// The commit comes before the admin grant, so the permission is already stored when the
		// role link is added.
		await context.CommitAsync();

		await MissingRolePermissionsService.AddForAdminRole(context, new List<int>
			{
				fullAccessPermission.Code
			});
	}
}
