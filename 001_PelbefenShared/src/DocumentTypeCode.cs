/*
 * Read-only Guid ids that tell the Contract and SLAContract document types apart.
 */
namespace Pelbefen.Shared
{
    public static class DocumentTypeCode
    {
        public static readonly Guid Contract    = Guid.Parse("1ED6C29D-DD81-4516-AD5B-A84762CD27D5");
        public static readonly Guid SLAContract = Guid.Parse("3D7457B0-0D26-4A4C-84F0-9BA2CC1B8A32");
    }
}
