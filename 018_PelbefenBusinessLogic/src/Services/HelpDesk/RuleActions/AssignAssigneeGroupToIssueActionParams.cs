/*
 * Carries the settings for assigning an assignee group; AssignAssigneeGroupAndPersonToIssueAction
 * fills only AssigneeGroupId.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AssignAssigneeGroupToIssueActionParams
    {
        public bool AssignMyAssigneeGroup { get; set; }
        public Guid? AssigneeGroupId { get; set; }
        public string AssigneeGroupMask { get; set; }
        public List<Guid> GroupRelatedToCIRelationTypeIds { get; set; }
    }
}
