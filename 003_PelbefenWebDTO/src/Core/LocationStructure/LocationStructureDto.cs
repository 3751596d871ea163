/*
 * A location in a tree as returned to clients, with name and full path, parent link and nested
 * children, and managing person or user group. It also carries address and phone data, type, agent
 * configuration through overrides and a configuration group, and generic attribute values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.UserGroup;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.LocationStructure
{
    public class LocationStructureDto : BaseDto
    {
        public Guid Id { get; set; }
        
        /// <summary>
        /// No custom message is given, so a Name over 255 characters fails with the library's
        /// default MaxLength text.
        /// </summary>
        [MaxLength(255)]
        public string Name { get; set; }
        
        /// <summary>
        /// FullPathName has no length limit here, unlike Name and Description.
        /// </summary>
        public string FullPathName { get; set; }
        
        [MaxLength(255)]
        public string Description { get; set; }
        
        public Guid? ParentId { get; set; }
        
        /// <summary>
        /// ManagedById and ManagedByUserGroupId are the keys of ManagedBy and ManagedByUserGroup
        /// further down. Each one is nullable on its own.
        /// </summary>
        public Guid? ManagedById { get; set; }

        public Guid? ManagedByUserGroupId { get; set; }
        
        public OrganizationDto Organization { get; set; }

        /// <summary>
        /// Children is an IEnumerable with no initializer, so it is null unless whoever builds the
        /// DTO sets it.
        /// </summary>
        public IEnumerable<LocationStructureDto> Children { get; set; }
        
        public PersonDto ManagedBy { get; set; }
        
        public UserGroupDto ManagedByUserGroup { get; set; }

        public string AddressCity { get; set; }
        
        public string AddressStreet { get; set; }

        public string AddressZipCode { get; set; }

        /// <summary>
        /// All phone numbers sit in one string; this class defines no separator.
        /// </summary>
        public string PhoneNumbers { get; set; }
        
        public string TerritorialCode { get; set; }

        public Guid? LocationStructureTypeId { get; set; }

        /// <summary>
        /// Carries the type's name next to its id, with no nested LocationStructureTypeDto.
        /// </summary>
        public string LocationStructureTypeName { get; set; } 
        
        public string IdentificationNumber { get; set; }
        
        /// <summary>
        /// List of assigned configuration overrides for agent settings.
        /// </summary>
        public List<ConfigurationOverrideDto> ConfigurationOverrides { get; set; } 
        
        /// <summary>
        /// Indicates whether this location structure has any configuration overrides.
        /// </summary>
        public bool HasConfigurationOverrides { get; set; }
        
        /// <summary>
        /// Assigned agent configuration group for this location structure.
        /// </summary>
        public Guid? AgentConfigurationGroupId { get; set; }
        
        /// <summary>
        /// Assigned agent configuration group for this location structure.
        /// </summary>
        public ConfigurationGroupDto AgentConfigurationGroup { get; set; }

        /// <summary>
        /// AttributeValues has no initializer and stays null unless filled.
        /// </summary>
        public List<AttributeValueDto> AttributeValues { get; set; }
    }
}
