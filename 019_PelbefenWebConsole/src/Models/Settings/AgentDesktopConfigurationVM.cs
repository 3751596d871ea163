/*
 * Wraps a configuration form built from a template and a configuration group, and Initialize fills
 * that form's attributes with values fetched through the API. The parameterless constructor leaves
 * Configuration null, so Initialize works only after the two-argument constructor or after
 * Configuration has been assigned.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates;

namespace Pelbefen.Web.Console.Models.Settings;

public class AgentDesktopConfigurationVM
{
    public AgentDesktopConfigurationVM()
    {
    }

    public AgentDesktopConfigurationVM(ConfigurationTemplateDto template, ConfigurationGroupDto configurationGroup)
        : this()
    {
        Configuration = new ConfigurationFormVM(template, configurationGroup);
    }

    public ConfigurationFormVM Configuration { get; set; }

    public int TabIndex { get; set; }
    public Guid? AgentId { get; set; }

    public async Task Initialize(ApiContext apiContext)
    {
        var configurationKeys = Configuration.Attributes.Select(x => x.Key).ToList();
        // All attribute keys go out in one request, scoped to the selected group. Each fetched
        // value is written to both Value and DefaultValue, so DefaultValue keeps what was loaded.
        var configurationValues = await apiContext.Configuration.GetConfigurationKeyValueList(configurationKeys, Configuration.SelectedConfigurationGroupId);
        foreach (var key in configurationKeys)
        {
            var attribute = Configuration.Attributes.FirstOrDefault(x => x.Key == key);
            if (attribute != null)
            {
                attribute.Value = configurationValues.FirstOrDefault(x => x.Key == key)?.Value;
                attribute.DefaultValue = attribute.Value;
                attribute.ConfigurationGroupId = configurationValues.FirstOrDefault(x => x.Key == key)?.ConfigurationGroupId;
                // Override is true when the returned group id equals the selected group id. A key
                // missing from the response leaves Value and ConfigurationGroupId null.
                attribute.Override = Configuration.SelectedConfigurationGroupId == configurationValues.FirstOrDefault(x => x.Key == key)?.ConfigurationGroupId;
            }
        }
    }
}
