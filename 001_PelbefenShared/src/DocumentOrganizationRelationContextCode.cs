/*
 * Read-only Guid ids, parsed once, for a document's contractor and contracting organization
 * relation contexts.
 */
namespace Pelbefen.Shared
{
    public static class DocumentOrganizationRelationContextCode
    {

        public static readonly Guid ContractorOrganization = Guid.Parse("2262F3AC-377A-4DC4-A82A-277596B93859");
        public static readonly Guid ContractingOrganization = Guid.Parse("83392ACB-0B66-4D5B-B797-87A89D03690E");
    }
}
