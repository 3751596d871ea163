/*
 * Client for UI item templates at api/settings/UIItemTemplates, adding an include option for view
 * definitions and a lookup by view definition.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.UIItemTemplates;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Commands;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Queries;

namespace Pelbefen.Web.ApiClient;

public class UIItemTemplateClient : NewBaseClient<UIItemTemplateDto, CreateUIItemTemplateCommand, UpdateUIItemTemplateCommand, GetUIItemTemplateListQuery>
{
    public UIItemTemplateClient(WebApiClient client)
        : base(client, "api/settings/UIItemTemplates")
    {
    }

    public UIItemTemplateClient WithUIViewDefinitions()
    {
        AddWith(nameof(UIItemTemplateDto.ViewDefinitions));
        return this;
    }

    /// <summary>
    /// Sets the view definition filter on the shared query object, then runs the inherited
    /// parameterless list fetch.
    /// </summary>
    public Task<List<UIItemTemplateDto>> GetByViewDefinition(Guid viewDefinitionid)
    {
        _queryDto.ViewDefinitionId = viewDefinitionid;
        return GetAllAsync();
    }
}
