/*
 * Client for user UI configurations at api/settings/useruiconfigurations. Its one lookup sets Key
 * and ViewDefinitionId on the shared _queryDto and then runs the base list call.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.UIConfiguration;
using Pelbefen.Web.DTO.Settings.UIConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.UIConfiguration.Queries;

namespace Pelbefen.Web.ApiClient;

public class UserUIConfigurationClient : NewBaseClient<UIConfigurationDto, CreateUIConfigurationCommand, UpdateUIConfigurationCommand, GetUIConfigurationsListQuery>
{
    public UserUIConfigurationClient(WebApiClient client) : base(client, "api/settings/useruiconfigurations")
    {

    }
    public Task<List<UIConfigurationDto>> GetByKeyAndViewDefinitionAsync(string key, Guid viewDefinitionId)
    {

        // Both values stay on _queryDto and are sent with later list calls on this instance.
        _queryDto.Key = key;
        _queryDto.ViewDefinitionId = viewDefinitionId;
        return GetAllAsync();
    }

}
