/*
 * Builds the modal form for overriding a configuration template's attributes on one agent, user,
 * organizational structure or location structure. The template constructor seeds Configuration and
 * ConfigurationTemplateId. The caller then sets one owner id and awaits Initialize. Initialize
 * queries the effective values for the template's attribute keys, reads the owner's configuration
 * group, settles InheritType and copies value, source and override flags onto each attribute.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Core.LocationStructure.Queries;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries;
using Pelbefen.Web.DTO.CMDB.Person.Queries;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides.Queries;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates.Queries;

namespace Pelbefen.Web.Console.Models.Settings;

public class ConfigurationOverrideFormVM : ModalContentVM
{
    public ConfigurationOverrideFormVM() : base("ConfigurationOverrides/EditableConfigurationOverrideView")
    {
    }


    public ConfigurationOverrideFormVM(ConfigurationTemplateDto template) : this()
    {
        this.Configuration = new ConfigurationFormVM(template);
        this.ConfigurationTemplateId = template.Id;
    }

    public Guid ConfigurationTemplateId { get; set; }

    [Display(Name = "InheritanceType")]
    public ConfigurationInheritanceType InheritType { get; set; }
    public Guid? OrganizationStructureId { get; set; }
    public Guid? LocationStructureId { get; set; }
    public Guid? AgentId { get; set; }
    public Guid? UserId { get; set; }

    public Guid? ConfigurationGroupId { get; set; }

    [Display(Name = "Configuration")]
    public ConfigurationFormVM Configuration { get; set; }

    /// <summary>
    /// Requires Configuration to be set, as the template constructor does; after the parameterless
    /// constructor it is null and the first line throws.
    /// </summary>
    public async Task Initialize(ApiContext apiContext, ConfigurationInheritanceType? overrideInheritType = null, Guid? overrideWithConfigurationGroupId = null)
    {
        var key = this.Configuration.Attributes.Select(x=>x.Key).ToList();
        // One query returns the entries for all attribute keys at once, and the loop below matches
        // them back by key.
        var configurations = (await apiContext.ConfigurationOverride.GetConfigurationList(new GetConfigurationOverrideListQuery
        {
            AgentId = this.AgentId,
            UserId = this.UserId,
            OrganizationalStructureId = this.OrganizationStructureId,
            LocationStructureId = this.LocationStructureId,
            ConfigurationKeys = key,
            OverrideWithConfigurationGroupId = overrideWithConfigurationGroupId,
            OverrideInheritanceType = overrideInheritType
        })).Content;

        // Only the first non-null owner id is used, in the order agent, user, organizational
        // structure, location structure. The fetched group id replaces any bound
        // ConfigurationGroupId, even with null.
        if (this.AgentId != null)
        {
            var agent = await apiContext.AgentClient.GetAsync(this.AgentId.Value);
            this.ConfigurationGroupId = agent.ConfigurationGroupId;
        }
        else if (this.UserId != null)
        {
            var person = await apiContext.Persons.GetAsync(this.UserId.Value);
            this.ConfigurationGroupId = person.AgentConfigurationGroupId;
        }
        else if (this.OrganizationStructureId != null)
        {
            var org = await apiContext.OrganizationalStructures.GetAsync(this.OrganizationStructureId.Value);
            this.ConfigurationGroupId = org.AgentConfigurationGroupId;

        }
        else if (this.LocationStructureId != null)
        {
            var ls = await apiContext.LocationStructures.GetAsync(this.LocationStructureId.Value);
            this.ConfigurationGroupId = ls.AgentConfigurationGroupId;

        }

        // Without a group id, InheritType keeps its bound value.
        if (this.ConfigurationGroupId != null)
        {
            this.InheritType = ConfigurationInheritanceType.ConfigurationGroup;
        }


        // True when any returned entry belongs directly to this owner, which switches InheritType
        // to Custom even after a group was found; for example, AgentId A plus an entry with
        // AgentId A gives Custom.
        bool inherited = configurations.Any(
            x => (x.AgentId == this.AgentId && this.AgentId != null) ||
            (x.OrganizationalStructureId == this.OrganizationStructureId && this.OrganizationStructureId != null) ||
            (x.LocationStructureId == this.LocationStructureId && this.LocationStructureId != null)||
            (x.UserId == this.UserId && this.UserId != null));

        if (inherited)
        {
            this.InheritType = ConfigurationInheritanceType.Custom;
        }
        foreach (var k in key)
        {
            var config = this.Configuration.Attributes.FirstOrDefault(x => x.Key == k);
            // If several entries share a key, the first wins; a key with no entry leaves every
            // copied field null.
            var overrideConfig = configurations.FirstOrDefault(x => x.Key == k);
            if (config != null)
            {
                // Overridden only when the entry's owner id equals this form's id; an entry from
                // another level is a source, not an override.
                bool overriden = (overrideConfig?.AgentId != null && overrideConfig.AgentId == this.AgentId) ||
                                 (overrideConfig?.OrganizationalStructureId != null && overrideConfig.OrganizationalStructureId == this.OrganizationStructureId) ||
                                 (overrideConfig?.LocationStructureId != null && overrideConfig.LocationStructureId == this.LocationStructureId) ||
                                 (overrideConfig?.UserId != null && overrideConfig.UserId == this.UserId);
                config.Value = overrideConfig?.Value;
                config.DefaultValue = config.Value;
                config.ConfigurationGroupId = overrideConfig?.ConfigurationGroupId;
                config.Override = overriden;
                // Stays true only if it already was and either the resolved or the requested
                // inheritance type is Custom; it never turns true here.
                config.CanOverride = config.CanOverride && (this.InheritType == ConfigurationInheritanceType.Custom || overrideInheritType == ConfigurationInheritanceType.Custom);
                // A source name is kept only for values that come from another level.
                config.SourceName = overriden ? null : overrideConfig?.SourceName;
                config.SourceOrganizationStructureId = overrideConfig?.OrganizationalStructureId;
                config.SourceLocationStructureId = overrideConfig?.LocationStructureId;
                config.SourceAgentId = overrideConfig?.AgentId;
                config.SourceUserId = overrideConfig?.UserId;
            }
        }
    }
}
