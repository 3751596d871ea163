/*
 * Handles notes attached to a configuration item over api/cmdb/ConfigurationItemNotes. Most calls
 * need the owning item's id as well as the note id. That id travels through the shared _queryDto,
 * a fresh query object, or the delete path, depending on the call.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Queries;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// API client for configurationItem's ConfigurationItemNote
/// </summary>
public class ConfigurationItemNoteClient : NewBaseClient<ConfigurationItemNoteDto, CreateConfigurationItemNoteCommand, UpdateConfigurationItemNoteCommand, GetConfigurationItemNoteListQuery>
{
    public ConfigurationItemNoteClient(WebApiClient client)
        : base(client, "api/cmdb/ConfigurationItemNotes")
    {
    }
    public Task<ConfigurationItemNoteDto> GetAsync(Guid id, Guid configurationItemId)
    {
        // The item id is stored on the instance-wide _queryDto before the base get, and nothing
        // here clears it, so it stays set for later calls on this client.
        _queryDto.ConfigurationItemId = configurationItemId;
		return base.GetAsync(id);
	}
    public async Task<List<CINoteWidgetDataDto>> GetCINoteWidgetDataList(Guid configurationItemId)
    {
        var query = new GetCINoteWidgetDataListQuery() { ConfigurationItemId = configurationItemId };
        return await _client.GetAsync<List<CINoteWidgetDataDto>>((_routeUri + "/GetCINoteWidgetDataList").SetQueryParams(query, Flurl.NullValueHandling.Remove));
    }
    public async Task<ApiResponse> RemoveAsync(Guid id, Guid configurationItemId)
    {
        // The delete path nests the note under its item, as {route}/{itemId}/{noteId}; the
        // returned response is then marked with the Delete action type.
        var r = await _client.DeleteAsync($"{_routeUri}/{configurationItemId}/{id}");
        r.ActionType = ApiActionType.Delete;
        return r;
    }
}
