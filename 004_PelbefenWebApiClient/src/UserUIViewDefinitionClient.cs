/*
 * Client for UI view definitions at api/settings/UIViewDefinitions. Each lookup writes a different
 * subset of filters onto the shared _queryDto before calling the base GetAllAsync. Any field a
 * method leaves alone keeps whatever an earlier call on the same instance set. The other calls
 * post a reset or a bulk import, or fetch a filter translation and return only its text.
 */
using AutoMapper.Internal;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries;

using System.Net;

namespace Pelbefen.Web.ApiClient;

public class UserUIViewDefinitionClient : NewBaseClient<UIViewDefinitionDto, CreateUIViewDefinitionCommand, UpdateUIViewDefinitionCommand, GetUIViewDefinitionListQuery>
{
    public UserUIViewDefinitionClient(WebApiClient client) : base(client, "api/settings/UIViewDefinitions")
    {

    }
    public UserUIViewDefinitionClient WithUIConfigurations()
    {
        AddWith("UIConfigurations");
        return this;
    }
    public UserUIViewDefinitionClient WithUIViewDataFilters()
    {
        AddWith("UIViewDataFilters");
        return this;
    }
    public UserUIViewDefinitionClient WithViewDefinitionUserConditionalGroups()
    {
        AddWith("ViewDefinitionUserConditionalGroups");
        return this;
    }

    public Task<List<UIViewDefinitionDto>> GetByKeyAsync
        (
            string key,
            bool defaultTemplate = false,
            bool withouthAssetCITypeView = false,
            bool withouthDocumentTypeView = false,
            bool withouthCITypeView = false
        )
    {
        // AllViewCodes is reset to false, so a flag left by GetAllTemplates does not reach this
        // key lookup. DefaultCode is not touched and keeps any earlier value.
        _queryDto.DeafultTemplate = defaultTemplate;
        _queryDto.ViewCode = key;
        _queryDto.WithouthAssetCITypeView = withouthAssetCITypeView;
        _queryDto.WithouthDocumentTypeView = withouthDocumentTypeView;
        _queryDto.WithouthCITypeView = withouthCITypeView;
        _queryDto.AllViewCodes = false;
        return GetAllAsync();
    }

    public Task<List<UIViewDefinitionDto>> GetByKeyAndDefaultCodeAsync(string key, Guid defaultCode, bool defaultTemplate = false)
    {
        _queryDto.DeafultTemplate = defaultTemplate;
        _queryDto.AllViewCodes = false;
        _queryDto.ViewCode = key;
        _queryDto.DefaultCode = defaultCode;
        return GetAllAsync();
    }


    /// <summary>
    /// Only AllViewCodes and DeafultTemplate are set, both to true. ViewCode, DefaultCode and the
    /// Withouth flags keep the values earlier calls on this instance left.
    /// </summary>
    public Task<List<UIViewDefinitionDto>> GetAllTemplates()
    {
        _queryDto.AllViewCodes = true;
        _queryDto.DeafultTemplate = true;
        return GetAllAsync();
    }

    /// <summary>
    /// AllViewCodes and DeafultTemplate are not set here, so the request carries whatever an
    /// earlier call left. After GetAllTemplates, for example, both are true.
    /// </summary>
    public Task<List<UIViewDefinitionDto>> GetAllUsersViewsByKeyAndDefaultCodeAsync(string key, Guid defaultCode)
    {
        _queryDto.ViewCode = key;
        _queryDto.DefaultCode = defaultCode;
        return GetAllAsync();
    }
    public async Task<HttpStatusCode> ResetViewForAll(Guid id)
    {
        // The id is the last path segment, as in .../ResetViewForAll/{id}. Only the response's
        // status code reaches the caller.
        ApiResponse response = await _client.PostAsync($"{_routeUri}/ResetViewForAll/{id}");
        return response.StatusCode;
    }
    public Task<ApiResponse> ImportMultiple(ImportUIViewDefinitionCommand c)
    {
        return _client.PostAsync((_routeUri + "/ImportMultiple"), c);
    }

    public async Task<string> GetTranslatedFilters(Guid id)
    {

        // Fetches the translation for the view definition id from .../TranslateFilter/{id} and
        // returns only the Text of the response content.
        var response = await _client.GetAsync<TranslatedFilterDto>($"{_routeUri}/TranslateFilter/{id}");

        return response.Content.Text;
    }
}
