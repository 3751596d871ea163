/*
 * Lists configuration overrides, optionally limited to given ConfigurationKeys and scoped by
 * agent, organizational structure, location structure or user id. OverrideWithConfigurationGroupId
 * and OverrideInheritanceType add a configuration group and an inheritance type, and every filter
 * is nullable, so omitted ones stay null.
 */
namespace Pelbefen.Web.DTO.Settings.ConfigurationOverrides.Queries
{
    using System;
    using System.Collections.Generic;

    using Pelbefen.Shared;
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetConfigurationOverrideListQuery : BaseListQuery
    {
        public List<string>? ConfigurationKeys { get; set; }
        public Guid? AgentId { get; set; }
        public Guid? OrganizationalStructureId { get; set; }
        public Guid? LocationStructureId { get; set; }
        public Guid? UserId { get; set; }
        public Guid? OverrideWithConfigurationGroupId { get; set; }
        public ConfigurationInheritanceType? OverrideInheritanceType { get; set; }
    }
}
