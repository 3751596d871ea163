using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds the asset assignment permissions that the issue screens require to relate assets and attachments (service company, file attachments) under FullAccessToAssets, for the admin role.
/// </summary>
public class AddAssetAssignmentPermissionsDataSeeder : SimplePermissionDataSeeder
{
	public AddAssetAssignmentPermissionsDataSeeder() : base(PermissionCode.FullAccessToAssets, true,
		PermissionCode.PossibilityToAssignServiceCompanyToAsset, PermissionCode.PossibilityToAssignFileAttachmentToAsset,
		PermissionCode.PossibilityToRemoveFileAttachmentToAssetAssignment)
	{
	}
}
