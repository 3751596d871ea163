/*
 * One fixed Guid id for an issue's reporter organization contact relation.
 */
namespace Pelbefen.Shared
{
    public static class IssueContactRelationContextCode
    {
        public static readonly Guid ReporterOrganizationContact = Guid.Parse("CF43C88A-037D-4BA7-8472-9A90492AE466");
    }
}
