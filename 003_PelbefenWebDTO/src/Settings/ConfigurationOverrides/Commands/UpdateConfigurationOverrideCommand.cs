/*
 * Sends a batch of override values for one configuration template, scoped by optional
 * organizational structure, location structure, agent, user or configuration group ids. Values
 * starts as an empty list, so it is non-null unless a client explicitly sends null.
 */
namespace Pelbefen.Web.DTO.Settings.ConfigurationOverrides.Commands
{
    using System;
    using System.Collections.Generic;

    using Pelbefen.Web.DTO.Common.Commands;

    public class UpdateConfigurationOverrideCommand : Command
    {
        public Guid ConfigurationTemplateId { get; set; }
        public Guid? OrganizationalStructureId { get; set; }
        public Guid? LocationStructureId { get; set; }
        public Guid? AgentId { get; set; }
        public Guid? UserId { get; set; }
        public Guid? ConfigurationGroupId { get; set; }

        public List<ConfigurationOverrideDto> Values { get; set; } = new List<ConfigurationOverrideDto>();
    }
}
