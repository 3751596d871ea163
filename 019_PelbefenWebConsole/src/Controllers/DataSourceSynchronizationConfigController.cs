/*
 * Runs the admin screens for data source synchronization configurations: a Kendo grid listing, a
 * source-type picker, create and edit forms, and removal. Each action calls the backend API
 * through apiContext and uses AutoMapper to convert between API DTOs and view models. The create
 * and edit forms are built the same way: fetch lookup lists, choose the destination attributes by
 * source type, then call the form model's Update methods to fill its dropdowns. The client secret
 * is encrypted on save and blanked on edit. A null secret posted back from an edit means the
 * stored secret is kept.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Utilities;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.External;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Queries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Queries;
using Pelbefen.Web.DTO.CMDB.DataSource;
using Pelbefen.Web.DTO.CMDB.DataSource.Commands;
using Pelbefen.Web.DTO.CMDB.DataSource.Queries;
using Pelbefen.Web.DTO.Virtualization;
using Pelbefen.Web.DTO.Virtualization.Queries;
using System.Net;
using System.Threading.Tasks;
using BusinessObjectType = Pelbefen.Shared.Common.BusinessObjectType;
using MHModule = Pelbefen.Shared.Common.MHModule;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Every action requires the FullAccessToDataSourceDefinitions permission; apiContext, mapper and
/// the JSON and partial-view helpers come from the base controller.
/// </summary>
public class DataSourceSynchronizationConfigController : BaseHorizonController
{
    /// <summary>
    /// Handed to each form and picker view model so their option lists and error messages can be
    /// localized.
    /// </summary>
    private readonly IStringLocalizer<SharedResource> sharedLocalizer;

    public DataSourceSynchronizationConfigController(ApiContext apiContext, IStringLocalizer<SharedResource> sharedLocalizer, NotificationService notificationService, IMapper mapper)
        : base(apiContext, notificationService, mapper)
    {
        this.sharedLocalizer = sharedLocalizer;
    }

    [AuthorizePolice(Shared.PermissionCode.FullAccessToDataSourceDefinitions)]
    public Task<IActionResult> Index(Guid? viewDefinitionId)
    {
        // The empty grid view model only describes the grid; rows are loaded separately through
        // All.
        return GridResult(new DataSourceSynchronizationConfigGridVM(), viewDefinitionId);
    }

    [AuthorizePolice(Shared.PermissionCode.FullAccessToDataSourceDefinitions)]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        // The client receives the current HTTP request; Total comes from the API's paging metadata
        // rather than from the number of mapped rows, so the grid can page across records it has
        // not yet loaded.
        ApiResponse<List<DataSourceSynchronizationConfigDto>> apiResponse = await apiContext.DataSourceSynchronizationConfigClient.GetAllAsync(Request);
        List<DataSourceSynchronizationConfigVM> model = mapper.Map<List<DataSourceSynchronizationConfigVM>>(apiResponse.Content);

        DataSourceResult result = new DataSourceResult
        {
            Data = model,
            Total = apiResponse.Metadata.Paging.Total
        };

        return Json(result);
    }

    [AuthorizePolice(Shared.PermissionCode.FullAccessToDataSourceDefinitions)]
    public IActionResult SelectSourceType()
    {
        // First step of creating a configuration: the user chooses a source type before the form
        // is built.
        return PartialView(new SelectDataSourceTypeVM(sharedLocalizer));
    }

    [HttpPost]
    [AuthorizePolice(Shared.PermissionCode.FullAccessToDataSourceDefinitions)]
    public async Task<IActionResult> SelectSourceType(SelectDataSourceTypeVM model)
    {
        // On failure a fresh picker model is rendered rather than the posted one, so its option
        // list is rebuilt from the localizer.
        if (!ModelState.IsValid)
            return await JsonNotSucceedPartial("SelectSourceType", new SelectDataSourceTypeVM(sharedLocalizer));

        // The returned SourceTypeId is the value that Create(int sourceTypeId) expects.
        return Json(new
        {
            Success = true,
            SourceTypeId = model.SelectedSourceTypeId
        });
    }

    [AuthorizePolice(Shared.PermissionCode.FullAccessToDataSourceDefinitions)]
    public async Task<IActionResult> Create(int sourceTypeId)
    {
        // These defaults apply to every source type; the OData-style branch below overwrites
        // DestinationBusinessObject.
        DataSourceSynchronizationConfigFormVM model = new DataSourceSynchronizationConfigFormVM(sharedLocalizer);
        model.Config.SourceType = sourceTypeId;
        model.Config.Module = (int)MHModule.Infrastructure;
        model.Config.DestinationBusinessObject = (int)BusinessObjectType.ConfigurationItem;

        // Custom attributes and tag categories from the infrastructure client are merged into a
        // single source attribute list for the mapping dropdowns.
        List<VCustomAttributeDto> customAttributes = await apiContext.VInfrastructureElementClient.GetAllAsync();
        List<VInfrastructureTagCategoryDto> tags = await apiContext.VInfrastructureElementClient.GetAllTagCategoryAsync();
        model.UpdateSourceAttributes(model.PrepareSourceCustomAttributeList(customAttributes, tags));

        List<CIRelationTypeDto> typeOfRelations = await apiContext.CIRelationTypes.GetAllAsync();
        model.UpdateTypeOfRelations(typeOfRelations);


        List<AssetCITypeDto> typeOfCIs = await apiContext.AssetCITypes.GetAllAsync();
        model.UpdateTypeOfCIs(typeOfCIs);

        List<AttributeDefinitionDto> attributes = new List<AttributeDefinitionDto>();
        // The three source types in this branch write to the OData business object and offer only
        // its attributes; all other types map to assets and configuration items.
        if (sourceTypeId == (int)SyncDataSourceType.Kaseya || sourceTypeId == (int)SyncDataSourceType.ODataEndpoint || sourceTypeId == (int)SyncDataSourceType.AgentCMDB)
        {
            model.Config.DestinationBusinessObject = (int)BusinessObjectType.OData;
            var agentAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.OData);
            attributes.AddRange(agentAttributes);
        }
        else
        {
            var ciAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.ConfigurationItem);
            var agentAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset);
            // Three extra attributes with fixed ids are appended to the asset list, which is then
            // reused as the result with the CI attributes after it. For example, 5 asset and 10 CI
            // attributes give 18 entries: 5 asset, 3 fixed, 10 CI.
            agentAttributes.Add(new AttributeDefinitionDto { Id = new Guid("23a132d0-99df-485d-a0f6-b24a381261d0"), Name = "AgentId", LabelTranslated = "Agent Id" });
            agentAttributes.Add(new AttributeDefinitionDto { Id = new Guid("C8A5F935-E6D7-4216-9A66-9F560A17EC1C"), Name = "ExternalKey", LabelTranslated = "External key" });
            agentAttributes.Add(new AttributeDefinitionDto { Id = new Guid("65D05C6A-173E-4D1B-8D1D-3CAE13B2AB4D"), Name = "DomainControllerId", LabelTranslated = "Domain controller" });
            attributes = agentAttributes;
            attributes.AddRange(ciAttributes);
        }

        if (sourceTypeId == (int)SyncDataSourceType.CsvFile)
        {
            // Only CSV sources get this extra attribute; its label is localized, unlike the fixed
            // labels above.
            attributes.Add(new AttributeDefinitionDto { Id = new Guid("C01D50CB-EBF6-48D0-A342-144DF5692118"), Name = "ProgetDeviceId", LabelTranslated = sharedLocalizer["Proget Device ID"].Value });
        }

        if (sourceTypeId == (int)SyncDataSourceType.ODataEndpoint)
        {
            // OData endpoints need ExternalKey added here because their branch above did not
            // include it; the non-OData branch already adds it.
            attributes.Add(new AttributeDefinitionDto { Id = new Guid("C8A5F935-E6D7-4216-9A66-9F560A17EC1C"), Name = "ExternalKey", LabelTranslated = "External key" });
        }

        // The destination list is filtered according to the source type, so the attributes must be
        // complete before this call.
        model.UpdateDestinationAttributes(attributes, (SyncDataSourceType)sourceTypeId);
        model.UpdateSeparatorCharacterAttributes();
        model.UpdateTypeOfRewritingAttributes();
        model.UpdateSourceObjectTypes();

        return PartialView(model);
    }

    [HttpPost]
    [AuthorizePolice(Shared.PermissionCode.FullAccessToDataSourceDefinitions)]
    public async Task<IActionResult> Create(DataSourceSynchronizationConfigFormVM model)
    {
        // Form-specific checks are written into ModelState first, so a single IsValid test covers
        // both binding errors and the model's own rules.
        model.ApplyModelErrors(ModelState, sharedLocalizer);
        if (!ModelState.IsValid)
            return await JsonNotSucceedCreatePartial(model);

        try
        {
            // For these source types the secret is stored encrypted; a missing secret is encrypted
            // as an empty string rather than sent as null.
            if (model.Config.SourceType == (int)SyncDataSourceType.ManageEngine || model.Config.SourceType == (int)SyncDataSourceType.OCS || model.Config.SourceType == (int)SyncDataSourceType.Kaseya || model.Config.SourceType == (int)SyncDataSourceType.ODataEndpoint || model.Config.SourceType == (int)SyncDataSourceType.CsvFile || model.Config.SourceType == (int)SyncDataSourceType.Virtualization)
                model.Config.SynchronizationOptions.ClientSecret = SecretCryptography.Encrypt(model.Config.SynchronizationOptions.ClientSecret ?? string.Empty);

            // Runs before mapping so the command is built from the cleaned attribute data.
            model.Config.ClearAttributeStringNullLabels();
            CreateDataSourceSynchronizationConfigCommand command = mapper.Map<CreateDataSourceSynchronizationConfigCommand>(model.Config);

            // The form posts only source ids, so each one becomes a DTO carrying just its Id; if
            // no ids are posted, Sources is left as the mapper set it.
            if (model.Config.Sources != null && model.Config.Sources.SourceListIds != null)
            {
                command.Sources = new DataSourcesDto();
                command.Sources.SourceList = new List<DataSourceDefinitionDto>();
                command.Sources.SourceList.AddRange(model.Config.Sources.SourceListIds.Select(x => new DataSourceDefinitionDto { Id = x }));
            }
            var apiResponse = await apiContext.DataSourceSynchronizationConfigClient.CreateAsync(command);
            // Errors returned by the API are copied into ModelState, so a rejected create
            // re-renders the form with those messages.
            ApplyModelErrors(apiResponse);
            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);
        }
        catch (Exception e)
        {
            // Any exception, including from encryption, mapping or the API call, is shown to the
            // user as a form-level error instead of escaping the action.
            ModelState.AddModelError("", e.Message);
            return await JsonNotSucceedCreatePartial(model);
        }

        return JsonSucced();
    }

    [AuthorizePolice(Shared.PermissionCode.FullAccessToDataSourceDefinitions)]
    public async Task<IActionResult> Edit(Guid id)
    {
        // Loads the stored configuration. The attribute choices are then rebuilt with the same
        // source-type rules as in Create, plus a live field lookup for one source type.
        DataSourceSynchronizationConfigDto dataSource = await apiContext.DataSourceSynchronizationConfigClient.GetAsync(id);

        DataSourceSynchronizationConfigVM model = mapper.Map<DataSourceSynchronizationConfigVM>(dataSource);

        DataSourceSynchronizationConfigFormVM formModel = new DataSourceSynchronizationConfigFormVM(sharedLocalizer)
        {
            IsEdit = true,
            Config = model
        };
        List<AttributeDefinitionDto> attributes = new List<AttributeDefinitionDto>();
        // Used only in the first branch; when it is empty, the external call is skipped and no
        // custom attributes are set.
        var url = formModel.Config.SynchronizationOptions.Url;
        if (dataSource.SourceType == (int)SyncDataSourceType.Kaseya)
        {
            var agentAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.OData);

            if (!string.IsNullOrEmpty(url))
            {
                var kaseyaApi = new KaseyaApiClient(new Uri(url));
                var clientId = model.SynchronizationOptions.ClientId;
                // The stored secret is decrypted only in memory to authenticate against the
                // external API and is never placed on the model in clear.
                var clientSecret = SecretCryptography.Decrypt(model.SynchronizationOptions.ClientSecret ?? string.Empty);
                var tokenResponse = await kaseyaApi.TryAuthenticate(kaseyaApi.BaseUrl.Append("auth").ToString(), clientId, clientSecret);

                // A null token means authentication failed; the form then opens without custom
                // attributes rather than showing an error.
                if (tokenResponse is not null)
                {
                    var customFields = await kaseyaApi.GetCustomFieldsAsync(tokenResponse);
                    // Each external field name serves as both the display text and the value of
                    // its dropdown item.
                    var dynamicFields = customFields.Result.Select(x => new AttributeDefinitionDto { Name = x.FieldName });
                    formModel.CustomAttributes = dynamicFields.Select(x => new SelectListItem { Text = x.Name, Value = x.Name }).ToList();
                }
            }

            attributes.AddRange(agentAttributes);
        }
        else if (dataSource.SourceType == (int)SyncDataSourceType.ODataEndpoint)
        {
            var agentAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.OData);
            attributes.AddRange(agentAttributes);
            // Like Create, OData endpoints get ExternalKey appended after the OData attributes.
            attributes.Add(new AttributeDefinitionDto { Id = new Guid("C8A5F935-E6D7-4216-9A66-9F560A17EC1C"), Name = "ExternalKey", LabelTranslated = "External key" });
        }
        else if (dataSource.SourceType == (int)SyncDataSourceType.AgentCMDB)
        {
            var agentAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.OData);
            attributes.AddRange(agentAttributes);
        }
        else
        {
            var ciAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.ConfigurationItem);
            var agentAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset);
            agentAttributes.Add(new AttributeDefinitionDto { Id = new Guid("23a132d0-99df-485d-a0f6-b24a381261d0"), Name = "AgentId", LabelTranslated = "Agent Id" });
            agentAttributes.Add(new AttributeDefinitionDto { Id = new Guid("C8A5F935-E6D7-4216-9A66-9F560A17EC1C"), Name = "ExternalKey", LabelTranslated = "External key" });
            agentAttributes.Add(new AttributeDefinitionDto { Id = new Guid("65D05C6A-173E-4D1B-8D1D-3CAE13B2AB4D"), Name = "DomainControllerId", LabelTranslated = "Domain controller" });
            attributes = agentAttributes;
            attributes.AddRange(ciAttributes);
        }

        if (dataSource.SourceType == (int)SyncDataSourceType.CsvFile)
        {
            // Same CSV-only extra attribute as in Create, so the edit form offers the same
            // choices.
            attributes.Add(new AttributeDefinitionDto { Id = new Guid("C01D50CB-EBF6-48D0-A342-144DF5692118"), Name = "ProgetDeviceId", LabelTranslated = sharedLocalizer["Proget Device ID"].Value });
        }

        List<VCustomAttributeDto> customAttributes = await apiContext.VInfrastructureElementClient.GetAllAsync();
        List<VInfrastructureTagCategoryDto> tags = await apiContext.VInfrastructureElementClient.GetAllTagCategoryAsync();
        formModel.UpdateSourceAttributes(formModel.PrepareSourceCustomAttributeList(customAttributes, tags));

        List<CIRelationTypeDto> typeOfRelations = await apiContext.CIRelationTypes.GetAllAsync();
        formModel.UpdateTypeOfRelations(typeOfRelations);

        List<AssetCITypeDto> typeOfCIs = await apiContext.AssetCITypes.GetAllAsync();
        formModel.UpdateTypeOfCIs(typeOfCIs);

        formModel.UpdateDestinationAttributes(attributes, (SyncDataSourceType)dataSource.SourceType);
        formModel.UpdateSeparatorCharacterAttributes();
        formModel.UpdateTypeOfRewritingAttributes();
        formModel.UpdateSourceObjectTypes();
        // The secret is blanked for the same source types that encrypt it on save, so it is never
        // rendered into the form. Edit POST reads a null secret as "unchanged".
        if (formModel.Config.SourceType == (int)SyncDataSourceType.ManageEngine || formModel.Config.SourceType == (int)SyncDataSourceType.OCS || formModel.Config.SourceType == (int)SyncDataSourceType.Kaseya || formModel.Config.SourceType == (int)SyncDataSourceType.ODataEndpoint || formModel.Config.SourceType == (int)SyncDataSourceType.CsvFile || formModel.Config.SourceType == (int)SyncDataSourceType.Virtualization)
        {
            formModel.Config.SynchronizationOptions.ClientSecret = null;
        }
        return PartialView(formModel);
    }

    [HttpPost]
    [AuthorizePolice(Shared.PermissionCode.FullAccessToDataSourceDefinitions)]
    public async Task<IActionResult> Edit(DataSourceSynchronizationConfigFormVM model)
    {
        // Validation runs before IsEdit is set, so a form that fails here is re-rendered from the
        // posted model as it stands.
        model.ApplyModelErrors(ModelState, sharedLocalizer);
        if (!ModelState.IsValid)
            return await JsonNotSucceedEditPartial(model);
        model.IsEdit = true;
        try
        {
            if (model.Config.SourceType == (int)SyncDataSourceType.ManageEngine || model.Config.SourceType == (int)SyncDataSourceType.OCS || model.Config.SourceType == (int)SyncDataSourceType.Kaseya || model.Config.SourceType == (int)SyncDataSourceType.ODataEndpoint || model.Config.SourceType == (int)SyncDataSourceType.CsvFile || model.Config.SourceType == (int)SyncDataSourceType.Virtualization)
            {
                // A null secret means the user left it unchanged: the stored value is reloaded and
                // passed through Reprotect. A null or empty stored value is kept as it is.
                if (model.Config.SynchronizationOptions.ClientSecret == null)
                {
                    var source = await apiContext.DataSourceSynchronizationConfigClient.GetAsync(model.Config.Id.Value);
                    var secret = source.SynchronizationOptions.ClientSecret;
                    model.Config.SynchronizationOptions.ClientSecret = string.IsNullOrEmpty(secret) ? secret : SecretCryptography.Reprotect(secret);
                }
                else
                {
                    // A newly entered secret is encrypted exactly as in Create.
                    model.Config.SynchronizationOptions.ClientSecret = SecretCryptography.Encrypt(model.Config.SynchronizationOptions.ClientSecret);
                }
            }

            model.Config.ClearAttributeStringNullLabels();
            UpdateDataSourceSynchronizationConfigCommand command = mapper.Map<UpdateDataSourceSynchronizationConfigCommand>(model.Config);

            // The same id-to-DTO conversion as in Create; the command is built from the posted ids
            // only.
            if (model.Config.Sources != null && model.Config.Sources.SourceListIds != null)
            {
                command.Sources = new DataSourcesDto();
                command.Sources.SourceList = new List<DataSourceDefinitionDto>();
                command.Sources.SourceList.AddRange(model.Config.Sources.SourceListIds.Select(x => new DataSourceDefinitionDto { Id = x }));
            }
            // Config.Id.Value throws if no id was posted; the catch below turns that into a form
            // error.
            var apiResponse = await apiContext.DataSourceSynchronizationConfigClient.UpdateAsync(command, model.Config.Id.Value);
            ApplyModelErrors(apiResponse);
            if (!ModelState.IsValid)
                return await JsonNotSucceedEditPartial(model);
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            return await JsonNotSucceedEditPartial(model);
        }

        return JsonSucced();
    }

    [AuthorizePolice(Shared.PermissionCode.FullAccessToDataSourceDefinitions)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var apiResponse = await apiContext.DataSourceSynchronizationConfigClient.RemoveAsync(id);
        // The API response is cast to a status code; only 204 No Content counts as success, and
        // any other status becomes 400.
        return (HttpStatusCode)apiResponse == HttpStatusCode.NoContent ? NoContent() : BadRequest();
    }
}
