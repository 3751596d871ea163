/*
 * Read-only Guid ids, parsed once, for a document's contractor-side and contracting-side
 * organization contact relations.
 */
namespace Pelbefen.Shared
{
    public static class DocumentContactRelationContextCode
    {
        public static readonly Guid ContractorOrganizationContact = Guid.Parse("6D7CAC00-AD3C-4066-8C44-C9AFA7E99BFB");

        public static readonly Guid ContractingOrganizationContact = Guid.Parse("E522D1DD-F493-473D-AA0C-C1B329AB9B20");
    }
}
