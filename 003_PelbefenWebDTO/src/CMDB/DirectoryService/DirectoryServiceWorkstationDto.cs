using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Settings.DomainController;
using System;

namespace Pelbefen.Web.DTO.CMDB.DirectoryService
{
    /// <summary>
    /// DirectoryServiceWorkstationDto
    /// </summary>
    public class DirectoryServiceWorkstationDto : BaseDto
    {
        #region ===== Properties =================================================================

        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// DNSName
        /// </summary>
        public string DNSName { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// DirectoryServiceObjectId - uuid from ActiveDirectoryDomainServices
        /// </summary>
        public string DirectoryServiceObjectId { get; set; }

        /// <summary>
        /// Last logon
        /// </summary>
        public DateTime? LastLogon { get; set; }

        /// <summary>
        /// OperationSystem
        /// </summary>
        public string OperatingSystem { get; set; }

        /// <summary>
        /// OperatingSystemVersion
        /// </summary>
        public string OperatingSystemVersion { get; set; }

        /// <summary>
        /// Domain Controller Id
        /// </summary>
        public Guid? DomainControllerId { get; set; }

        /// <summary>
        /// Organization Structure Id
        /// </summary>
        public Guid? OrganizationalStructureId { get; set; }

        /// <summary>
        /// Agent Id
        /// </summary>
        public Guid? AgentId { get; set; }

        #endregion ===========================================================================(Properties)

        #region ===== Relation Attributes ========================================================

        /// <summary>
        /// DomainController
        /// </summary>
        public DomainControllerDto DomainController { get; set; }

        /// <summary>
        /// OrganizationalStructure
        /// </summary>
        public OrganizationalStructureDto OrganizationalStructure { get; set; }

        /// <summary>
        /// ManagedBy Person 
        /// </summary>
        public PersonDto ManagedBy { get; set; }

        /// <summary>
        /// Agent
        /// </summary>
        public AgentDto Agent { get; set; }
        #endregion ====================================================================(Relation Attributes)
    }
}
