/*
 * Adds the PossibilityToRemoveAsset permission under FullAccessToAssetConfiguration and commits
 * it. It then grants the new permission's code to the admin role.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddPermissionPossibilityToRemoveConfigurationItemDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// The parent is looked up by code, so this depends on the full-access permission having
		// been seeded earlier.
		var assetViewFullAccessId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToAssetConfiguration);
		Permission permission = Permission.CreateSystem(PermissionCode.PossibilityToRemoveAsset, assetViewFullAccessId, context.DralaDexId);

		await context.Permissions.AddAsync(permission);
		await context.CommitAsync();

		// The admin grant takes the code from the created entity after the commit.
		await MissingRolePermissionsService.AddForAdminRole(context, new List<int>
			{
				permission.Code
			});
	}
}
