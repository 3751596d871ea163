/*
 * Fixed Guid id for an issue's observer user-group relation.
 */
namespace Pelbefen.Shared
{
    public static class IssueUserGroupRelationContextCode
    {
        public static readonly Guid ObserverGroup = Guid.Parse("060D9B6A-157D-4CA3-A7FE-E7E2F08D3E52");
    }
}
