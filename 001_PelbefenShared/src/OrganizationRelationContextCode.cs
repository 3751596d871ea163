/*
 * Read-only Guid ids for how an organization is related: as service company, as the organization
 * itself, or as guarantor.
 */
namespace Pelbefen.Shared
{
    public static class OrganizationRelationContextCode
    {
        public static readonly Guid ServiceCompany = Guid.Parse("841AD22A-EF56-433A-BCB1-55714DD9C351");
        public static readonly Guid Organization = Guid.Parse("9544CCC2-C471-4383-9B0D-32CE7F942853");
        public static readonly Guid Guarantor = Guid.Parse("3676ADF1-B241-453A-BF42-3B9FF7FB06BB");
    }
}
