/*
 * Exposes one attribute name to satisfy IDirectoryAttribute.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject
{
    using Pelbefen.Shared.Domain.Discovery;

    public class DirectoryAttributeDto : IDirectoryAttribute
    {
        public string Name { get; set; }
    }
}
