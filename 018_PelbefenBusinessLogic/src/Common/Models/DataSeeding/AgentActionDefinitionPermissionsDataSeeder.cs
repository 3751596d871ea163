/*
 * Seeds the agent action definition permission group. It first adds
 * FullAccessToAgentActionDefinition and commits it, so its Id exists as a parent. It then adds
 * four child permissions for preview, edit, remove and add, each under that Id, and commits again.
 * Finally it grants all five codes to the admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AgentActionDefinitionPermissionsDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// The parent is looked up by the same code that is being created here.
		var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToAgentActionDefinition);
		var fullAcc = Permission.CreateSystem(PermissionCode.FullAccessToAgentActionDefinition, parentId, context.DralaDexId);
		// The Id is set before AddAsync so the children below can point at fullAcc.Id.
		fullAcc.Id = Guid.NewGuid();
		await context.Permissions.AddAsync(fullAcc);
		await context.CommitAsync();

		var permissions = new List<Permission>(4)
		{
			Permission.CreateSystem(PermissionCode.AccessToPreviewAgentActionDefinitionList, fullAcc.Id, context.DralaDexId),
			Permission.CreateSystem(PermissionCode.PossibilityToEditAgentActionDefinition, fullAcc.Id, context.DralaDexId),
			Permission.CreateSystem(PermissionCode.PossibilityToRemoveAgentActionDefinition, fullAcc.Id, context.DralaDexId),
			Permission.CreateSystem(PermissionCode.PossibilityToAddAgentActionDefinition, fullAcc.Id, context.DralaDexId),
		};

		foreach (var p in permissions)
		{
			// Each child also gets its own Guid before being added.
			p.Id = Guid.NewGuid();
			await context.Permissions.AddAsync(p);
		}

		await context.CommitAsync();

		// Builds the code list with the full-access code first and then the four child codes, five
		// codes in all.
		await MissingRolePermissionsService.AddForAdminRole(context, new List<int>(1 + permissions.Count) { fullAcc.Code }.Concat(permissions.Select(x => x.Code)).ToList());
	}
}
