using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds the issue permissions that the console's issue screens and menu require and no other step adds (issue list, resume, confirm, observer groups, workflow stage actions, organization relations) under FullAccessToIssues, for the admin role.
/// </summary>
public class AddServiceDeskMissingPermissionsDataSeeder : SimplePermissionDataSeeder
{
	public AddServiceDeskMissingPermissionsDataSeeder() : base(PermissionCode.FullAccessToIssues, true,
		PermissionCode.AccessToPreviewIssueViewList, PermissionCode.PossibilityToResumeIssue, PermissionCode.PossibilityToConfirmIssue,
		PermissionCode.PossibilityToAssignObserverGroup, PermissionCode.PossibilityToAddIssueWorkflowStageAction,
		PermissionCode.PossibilityToRemoveIssueWorkflowStageAction, PermissionCode.AccessToPreviewOrganizatinoIssuesList)
	{
	}
}
