/*
 * Holds one DirectoryServiceIdentifyingPropertyDto per object kind. DomainObjectDto.Id reads that
 * same type to decide which attribute and conversion yield an object's id, and a DomainObjectDto
 * whose IdentifyingProperty is null gets a null Id.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration
{
    public class DirectoryServiceObjectsIdentificationDto
    {
        public DirectoryServiceIdentifyingPropertyDto IdentificationOUs { get; set; }
        public DirectoryServiceIdentifyingPropertyDto IdentificationUsers { get; set; }
        public DirectoryServiceIdentifyingPropertyDto IdentificationComputers { get; set; }
        public DirectoryServiceIdentifyingPropertyDto IdentificationGroups { get; set; }
        public DirectoryServiceIdentifyingPropertyDto IdentificationDomains { get; set; }
        public DirectoryServiceIdentifyingPropertyDto IdentificationConfigurationItems { get; set; }
    }
}
