/*
 * Names the attribute that identifies an object, together with its data type. DomainObjectDto.Id
 * reads both to choose how it converts the value.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration
{
    using Pelbefen.Shared.Domain.Discovery;
    using Pelbefen.Shared.DirectoryService;

    public class DirectoryServiceIdentifyingPropertyDto : IDirectoryServiceIdentifyingProperty
    {
        public string Name { get; set; }
        public DirectoryServiceDataType DataType { get; set; }
    }
}
