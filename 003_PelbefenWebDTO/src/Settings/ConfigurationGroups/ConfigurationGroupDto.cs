/*
 * Describes a configuration group whose optional parent appears both as ParentId and as the loaded
 * Parent. A HasChildren flag stands in for a child list.
 */
namespace Pelbefen.Web.DTO.Settings.ConfigurationGroups
{
    using System;

    public class ConfigurationGroupDto : Common.BaseDto
    {
        public Guid Id { get; set; }
        public Guid DralaDexId { get; set; }

        public string Name { get; set; }

        public Guid? ParentId { get; set; }
        public ConfigurationGroupDto? Parent { get; set; }
        public bool HasChildren { get; set; }
    }
}
