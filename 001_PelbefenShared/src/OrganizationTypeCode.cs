/*
 * Read-only Guid ids for five organization types: customer, contractor, subcontractor, one's own
 * organization and a physical person recorded as an organization type.
 */
namespace Pelbefen.Shared
{
    public static class OrganizationTypeCode
    {
        public static readonly Guid Customer         = Guid.Parse("F24D1887-F16C-4E03-86D1-D6002F7623D3");
        public static readonly Guid Contractor       = Guid.Parse("02112B4D-B6B9-43F8-852F-38C8D1F4BCD1");
        public static readonly Guid Subcontractor    = Guid.Parse("936A0F8E-D4BC-40CC-9144-9DF995AAD819");
        public static readonly Guid OurOrganization  = Guid.Parse("639DCB9E-1E97-4F78-BC30-2F052C7FC652");
        public static readonly Guid PhysicalPerson   = Guid.Parse("3A5310A4-8A4F-41EF-BD08-12FDC8816DA6");
    }
}
