using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds the permissions that the console's rule, workflow and knowledge base screens require and no other step adds (removing an action from a rule, editing a workflow stage action, editing post tags, the post status dictionary) under FullAccessToHelpDesk, for the admin role.
/// </summary>
public class AddRulesWorkflowsKnowledgeBaseMissingPermissionsDataSeeder : SimplePermissionDataSeeder
{
	public AddRulesWorkflowsKnowledgeBaseMissingPermissionsDataSeeder() : base(PermissionCode.FullAccessToHelpDesk, true,
		PermissionCode.PossibilityToRemoveHelpdeskRuleActionAssignment, PermissionCode.PossibilityToRemoveManagementRuleActionAssignment,
		PermissionCode.PossibilityToEditIssueWorkflowStageAction, PermissionCode.PossibilityToEditKnowledgeBasePostTags,
		PermissionCode.AccessToHelpdeskConfigurationDictionariesKnowledgeBasePostStatuses)
	{
	}
}
