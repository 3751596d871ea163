/*
 * Adds PossibilityToAddOnlyOwnPersonAbsence as a child of the FullAccessToPersonAbsence permission
 * and commits it. It then grants the new permission's code to the admin role.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddPermissionPossibilityToAddOwnPersonAbsenceDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// The parent id is typed as nullable Guid and is passed on as is to CreateSystem.
		Guid? parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToPersonAbsence);

		Permission permission = Permission.CreateSystem(PermissionCode.PossibilityToAddOnlyOwnPersonAbsence, parentId, context.DralaDexId);

		await context.Permissions.AddAsync(permission);
		await context.CommitAsync();

		// The grant runs after the commit, so the permission row already exists.
		await MissingRolePermissionsService.AddForAdminRole(context, new List<int>
			{
				permission.Code
			});
	}
}
