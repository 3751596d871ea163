/*
 * Gives each object kind its own identifying property, a name plus a data type, so OUs, users,
 * computers, groups, domains and configuration items are matched separately; each starts null.
 */
namespace Pelbefen.Domain.Entities.Synchronization
{
    public class DirectoryServiceObjectsIdentification
    {
        public DirectoryServiceIdentifyingProperty IdentificationOUs { get; set; }
        public DirectoryServiceIdentifyingProperty IdentificationUsers { get; set; }
        public DirectoryServiceIdentifyingProperty IdentificationComputers { get; set; }
        public DirectoryServiceIdentifyingProperty IdentificationGroups { get; set; }
        public DirectoryServiceIdentifyingProperty IdentificationDomains { get; set; }
        public DirectoryServiceIdentifyingProperty IdentificationConfigurationItems { get; set; }
    }
}
