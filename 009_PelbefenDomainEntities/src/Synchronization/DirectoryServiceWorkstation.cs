/*
 * Stores one directory service computer account: names, OS details, directory DN and object Id,
 * disabled state and dates, plus optional links to a domain controller, an organizational unit, a
 * managing person and an agent, each as a nullable Id next to its object.
 */
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Domain.Entities.Synchronization
{
    public class DirectoryServiceWorkstation : BaseModel
    {
        /// <summary>
        /// Each construction assigns a new Guid, so a workstation read from elsewhere carries its
        /// real Id only once that is set afterwards.
        /// </summary>
        public DirectoryServiceWorkstation() : base()
        {
            Id = Guid.NewGuid();
        }

        public string Name { get; set; }
        public string? DNSName { get; set; }
        public string? Description { get; set; }
        public DateTime? LastLogon { get; set; }
        public string? OperatingSystem { get; set; }
        public string? OperatingSystemVersion { get; set; }
        public string DirectoryServiceDn { get; set; }
        public string DirectoryServiceObjectId { get; set; }
        public bool Disabled { get; set; }
        public DateTime? DisabledDate { get; set; }
        /// <summary>
        /// Not nullable, so an unset value stays DateTime.MinValue.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        public Guid? DomainControllerId { get; set; }
        public DomainController DomainController { get; set; }
        public Guid? DirectoryServiceSynchronizationConfigurationId { get; set; }
        public Guid? OrganizationalStructureId { get; set; }
        public OrganizationalStructure OrganizationalStructure { get; set; }

        public Guid? ManagedById { get; set; }
        public Person ManagedBy { get; set; }
        public Guid? AgentId { get; set; }
        public Agent Agent { get; set; }
    }
}
