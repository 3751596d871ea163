/*
 * Configures the shared SimplePermissionDataSeeder to add PossibilityToCancelIssue under
 * FullAccessToIssues, passing true as its flag.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddPermissionPossibilityToCancelIssueDataSeeder : SimplePermissionDataSeeder
{
	public AddPermissionPossibilityToCancelIssueDataSeeder() : base(PermissionCode.FullAccessToIssues, true, PermissionCode.PossibilityToCancelIssue)
	{
	}
}
