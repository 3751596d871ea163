/*
 * Read-only client for configuration templates: it only fixes the
 * api/settings/configurationTemplates route and leaves all reads to the base read client.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates.Queries;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// API client for configurationTemplate specific methods
/// </summary>
public class ConfigurationTemplatesClient : NewBaseReadClient<ConfigurationTemplateDto, GetConfigurationTemplateListQuery>
{
    public ConfigurationTemplatesClient(WebApiClient client) : base(client, "api/settings/configurationTemplates") { }
}
