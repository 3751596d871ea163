/*
 * Describes one configuration value: its Key and Value, an Override flag, an OverrideType, a
 * SourceName, and the scope it belongs to. Each optional scope id is paired with its loaded
 * object, except ConfigurationGroupId, which has no object beside it.
 */
namespace Pelbefen.Web.DTO.Settings.ConfigurationOverrides
{
    using System;
    using System.ComponentModel.DataAnnotations;

    using Pelbefen.Shared;
    using Pelbefen.Web.DTO.AgentsInventory;
    using Pelbefen.Web.DTO.Common;
    using Pelbefen.Web.DTO.Core.OrganizationalStructure;
    using Pelbefen.Web.DTO.Core.Person;

    public class ConfigurationOverrideDto : BaseDto
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Key is the only member marked Required, so validation that honours DataAnnotations
        /// rejects an override that has no key.
        /// </summary>
        [Required]
        public string Key { get; set; }

        public string Value { get; set; }
        public bool Override { get; set; }

        public Guid? OrganizationalStructureId { get; set; }
        public OrganizationalStructureDto? OrganizationalStructure { get; set; }

        public Guid? LocationStructureId { get; set; }
        public Pelbefen.Web.DTO.Core.LocationStructure.LocationStructureDto? LocationStructure { get; set; }

        public Guid? AgentId { get; set; }
        public AgentDto? Agent { get; set; }


        public Guid? UserId { get; set; }
        public PersonDto? User { get; set; }

        public Guid? ConfigurationGroupId { get; set; }

        public string SourceName { get; set; }


        public ConfigurationOverrideType OverrideType { get; set; }
    }
}
