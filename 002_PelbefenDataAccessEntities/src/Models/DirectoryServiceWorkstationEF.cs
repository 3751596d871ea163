/*
 * A workstation entry described by directory-service fields: a required DirectoryServiceDn and an
 * optional DirectoryServiceObjectId, plus name, DNS name, operating system and last logon data.
 * Disabled is a flag with a separate nullable DisabledDate, and the class does not tie the two
 * together. Links go to the domain controller, the synchronization configuration, the managing
 * person, the organizational structure and an agent. Each has a nullable key and a nullable
 * navigation, so a workstation can exist with none of them.
 */
using LinqToDB.Mapping;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DirectoryServiceWorkstationEF : HorizonEntityBase
    {
        public string Name { get; set; }
        public string? DNSName { get; set; }
        public string? Description { get; set; }

        public DateTime? LastLogon { get; set; }
        public string? OperatingSystem { get; set; }
        public string? OperatingSystemVersion { get; set; }

        public string DirectoryServiceDn { get; set; }
        public string? DirectoryServiceObjectId { get; set; }
        public bool Disabled { get; set; }

        public DateTime? DisabledDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid? ManagedById { get; set; }
        public Guid? DomainControllerId { get; set; }
        public Guid? DirectoryServiceSynchronizationConfigurationId { get; set; }

        public Guid? OrganizationalStructureId { get; set; }

        public Guid? AgentId { get; set; }

        public virtual DomainControllerEF? DomainController { get; set; }
        public virtual DirectoryServiceSynchronizationConfigurationEF? DirectoryServiceSynchronizationConfiguration { get; set; }
        public virtual PersonEF? ManagedBy { get; set; }
        public virtual OrganizationalStructureEF? OrganizationalStructure { get; set; }
        public virtual AgentEF? Agent { get; set; }
    }
}
