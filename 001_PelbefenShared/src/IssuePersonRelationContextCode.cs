/*
 * Read-only Guid ids for the roles that link a person to an issue; JiraAssignee has its own id,
 * distinct from Assignee.
 */
namespace Pelbefen.Shared
{
    public static class IssuePersonRelationContextCode
    {
        public static readonly Guid Observer  = Guid.Parse("492757BA-E389-4F74-8ED4-2FF75F1E8E4A");
        public static readonly Guid Assignee  = Guid.Parse("76E45F59-3063-4C18-A334-D1909D9FBB9A");
        public static readonly Guid JiraAssignee = Guid.Parse("86B6B367-9102-454E-BDEC-B0A4FC30053C");
        public static readonly Guid NewPerson = Guid.Parse("1F15AF59-A79D-428D-A7FC-1CA944C6045C");
    }
}
