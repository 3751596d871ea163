/*
 * Adds ClientFullAccessToProtocolList as a system permission whose parent is the
 * FullAccessToUserPortal permission. It commits that permission, then grants it to the admin role.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddPermissionClientFullAccessToProtocolListDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// The parent is found by listing permissions for the FullAccessToUserPortal code and
		// taking the first match.
		var clientsFullAccessP = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToUserPortal)).Data.FirstOrDefault();
		await context.Permissions.AddAsync(Permission.CreateSystem(PermissionCode.ClientFullAccessToProtocolList, clientsFullAccessP.Id, context.DralaDexId));
		await context.CommitAsync();

		// The grant uses the enum code directly rather than reading it back from the created
		// entity.
		await MissingRolePermissionsService.AddForAdminRole(context, new List<int>
			{
				(int)PermissionCode.ClientFullAccessToProtocolList
			});
	}
}
