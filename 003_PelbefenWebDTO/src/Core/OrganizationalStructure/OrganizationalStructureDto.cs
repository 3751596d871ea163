/*
 * Read model for one node of an organizational structure tree. It carries the node's own fields;
 * links to its organization, manager, domain controller and configuration group; its nested
 * children; and its configuration overrides.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.UserGroup;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides;
using Pelbefen.Web.DTO.Settings.DomainController;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.OrganizationalStructure
{
    public class OrganizationalStructureDto : BaseDto
    {
        public Guid Id { get; set; }
        [MaxLength(255)]
        public string Name { get; set; }
        /// <summary>
        /// FullPathName has no length limit, while Name and Description are each capped at 255.
        /// </summary>
        public string FullPathName { get; set; }
        [MaxLength(255)]
        public string Description { get; set; }
        public string IdentificationNumber { get; set; }
        public Guid? ParentId { get; set; }
        public Guid? ManagedById { get; set; }
        public Guid? ManagedByUserGroupId { get; set; }
        public OrganizationDto Organization { get; set; }
        /// <summary>
        /// Children nests the same type, so a whole subtree can travel in one object. The separate
        /// hasChildren flag can say a node has children even while Children is null or empty.
        /// </summary>
        public IEnumerable<OrganizationalStructureDto> Children { get; set; }
        public Guid? DomainControllerId { get; set; }
        public DomainControllerDto DomainController { get; set; }
        public PersonDto ManagedBy { get; set; }
        public UserGroupDto ManagedByUserGroup { get; set; }
        public List<ConfigurationOverrideDto> ConfigurationOverrides { get; set; }
        /// <summary>
        /// HasConfigurationOverrides is its own flag, kept beside the ConfigurationOverrides list,
        /// and UserGroupsFormatted is a text form kept beside the UserGroups ids.
        /// </summary>
        public bool HasConfigurationOverrides { get; set; }
        public Guid? AgentConfigurationGroupId { get; set; }
        public ConfigurationGroupDto AgentConfigurationGroup { get; set; }
        public bool hasChildren { get; set; }
        public List<Guid> UserGroups { get; set; }
        public string UserGroupsFormatted { get; set; }
        public bool Disabled { get; set; }
    }
}
