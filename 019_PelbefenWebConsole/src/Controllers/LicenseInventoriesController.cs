/*
 * Serves the license inventory screens: grid data, read-only and editable forms, creation with
 * inline keys, and the assignment of licenses to persons and assets. Each action calls the API
 * through the apiContext inherited from BaseHorizonController and maps the results into view
 * models or Kendo DataSourceResult JSON. Create and Edit follow the same path. They merge
 * attribute validation into ModelState, build a command from the posted form and its key rows,
 * send it, and re-render the form with errors on a non-success status or an exception. Asset
 * assignment takes two steps: SelectAssets builds license–asset pairs with an existence flag, then
 * AssignAssets posts the pairs the client sends back.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AssetManagement.Licenses;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventoryKey;
using Pelbefen.Web.DTO.Settings.Dictionary;
using System.Globalization;
using System.Net;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Every action in this controller falls under AuthorizePolice with the warehouse inventory
    /// preview permission. No action carries a further attribute of its own.
    /// </summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewWarehouseInventoryList)]
    public class LicenseInventoriesController : BaseHorizonController
    {
        /// <summary>
        /// Used by the form view models and the relations grid to translate their labels after they
        /// are built.
        /// </summary>
        private readonly TranslationService translationService;
        /// <summary>
        /// Supplies the controller's own messages, such as the zero-quantity error in Create, and
        /// is handed to the grid view model in Index.
        /// </summary>
        private IStringLocalizer<LicenseInventoriesController> localizer;
        private readonly IStringLocalizer<Models.SharedResource> sharedLocalizer;
        /// <summary>
        /// HTML localizer passed to ApplyAttributeErrors when form attribute values are checked on
        /// the Create and Edit posts.
        /// </summary>
        private IHtmlLocalizer<Models.SharedResource> _sharedLocalizer;

        public LicenseInventoriesController(
            Web.ApiClient.ApiContext apiContext,
            NotificationService notificationService,
            IMapper mapper,
            TranslationService translationService,
            IStringLocalizer<LicenseInventoriesController> localizer,
            IStringLocalizer<Models.SharedResource> sharedLocalizer,
            IHtmlLocalizer<Models.SharedResource> _sharedLocalizer)
            : base(apiContext, notificationService, mapper)
        {
            this.translationService = translationService;
            this.localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
            this._sharedLocalizer = _sharedLocalizer;
        }

        /// <summary>
        /// Renders the grid page. viewDefinitionId is passed straight to GridResult and may be
        /// null.
        /// </summary>
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            return await GridResult<LicenseInventoryGridVM>(new LicenseInventoryGridVM(sharedLocalizer, localizer), viewDefinitionId);
        }

        /// <summary>
        /// Loads every license inventory in one unpaged call, then lets Kendo sort, filter and page
        /// the mapped list in memory. The cost therefore grows with the size of the whole
        /// inventory.
        /// </summary>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            List<LicenseInventoryDto> licenseInventories = await apiContext.LicenseInventoryClient.GetAllAsync();
            var returnValues = licenseInventories.Select(x => mapper.Map<Models.AssetManagement.Licenses.LicenseInventoryVM>(x)).ToList();
            return Json(returnValues.ToDataSourceResult(request));
        }

        /// <summary>
        /// Each with flag registers one DTO property name through AddWith on the client. All flags
        /// default to false, so a bare request adds no related objects.
        /// </summary>
        public async Task<IActionResult> AllForGrid(
            [DataSourceRequest] DataSourceRequest request,
            bool withLicenseType = false,
            bool withSoftware = false,
            bool withOrganization = false,
            bool withOrganizationalStructure = false,
            bool withLocationStructure = false,
            bool withDistributorOrganization = false,
            bool withKeys = false)
        {
            LicenseInventoryClient client = apiContext.LicenseInventoryClient;
            if (withLicenseType) client.AddWith(nameof(LicenseInventoryDto.LicenseType));
            if (withSoftware) client.AddWith(nameof(LicenseInventoryDto.SoftwareProduct));
            if (withOrganization) client.AddWith(nameof(LicenseInventoryDto.Organization));
            if (withOrganizationalStructure) client.AddWith(nameof(LicenseInventoryDto.OrganizationalStructure));
            if (withLocationStructure) client.AddWith(nameof(LicenseInventoryDto.LocationStructure));
            if (withDistributorOrganization) client.AddWith(nameof(LicenseInventoryDto.DistributorOrganization));
            if (withKeys) client.AddWith(nameof(LicenseInventoryDto.Keys));

            // The grid's paging, sorting and filtering become query parameters, so the API does
            // that work and returns only the requested page.
            var dsParams = Request.GetDataSourceRequestAsQueryParams();

            var response = await apiContext.LicenseInventoryClient.GetAllForGrid(Request, dsParams);
            var result = response.Content.Select(x => new LicenseInventoryGridInlineVM(x)).ToList();

            // The API has already applied paging, so the in-memory pass must start at the first
            // page. For page 3 with size 20 the server returns 20 rows. Keeping Page = 3 would
            // skip 40 rows and leave the grid empty.
            request.Page = 1;
            var dataSourceResult = result.ToDataSourceResult(request);
            // Preserve server total (matches raw count) instead of post-filter in-memory count
            dataSourceResult.Total = response.Metadata.Paging.Total;
            return Json(dataSourceResult);
        }

        /// <summary>
        /// Given selected ids, returns the matching inventory DTOs. Null or empty input returns an
        /// empty JSON array without calling the API.
        /// </summary>
        public async Task<JsonResult> ValueMapper(Guid[] values)
        {
            if (values == null || !values.Any())
            {
                return Json(new List<object>());
            }

            // Builds one filter that matches Id against every supplied value and sends it as the
            // filter query parameter, so three ids cost one request rather than three.
            string filter = KendoFilterFactory.ToUrl(KendoFilterFactory.EqualToAnyOfValues<Guid>(nameof(LicenseInventoryDto.Id), values));
            var response = await apiContext.LicenseInventoryClient.GetAllAsync(Request, new Dictionary<string, string> { { "filter", filter } });
            List<LicenseInventoryDto> dtos = response.Content;
            return Json(dtos);
        }

        /// <summary>
        /// Prepares an empty creation form from the default license inventory form attributes and
        /// the cached dictionary definitions.
        /// </summary>
        public async Task<IActionResult> Create()
        {
            var iFormAttributes = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.LicenseInventory);
            var allDictionaryDefinitions = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            LicenseInventoryFormVM model = new LicenseInventoryFormVM(iFormAttributes, allDictionaryDefinitions, mapper);
            // Takes the first asset CI type with the License system code. When none exists,
            // AssetCITypeId stays null.
            model.AssetCITypeId = (await apiContext.AssetCITypes.GetBySystemCodeAsync(SystemAssetCITypeCode.License)).FirstOrDefault()?.Id ?? null;
            // Translation runs last, after the attributes and the CI type are in place.
            await model.Translate(translationService);
            return PartialView(model);
        }

        [HttpPost]
        public async Task<ActionResult> Create(LicenseInventoryFormVM model)
        {
            // Attribute validation errors are merged into ModelState first. If any exist, the form
            // is returned before the quantity and key checks run.
            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);
            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);

            // A zero quantity is rejected even when every attribute is valid. Negative values are
            // not checked here.
            if (model.Quantity == 0)
            {
                ModelState.AddModelError("", localizer["Cannot add licenses with zero quantity!"]);
            }

            // Removes the AccountProvider validation entry of each inline key so that field does
            // not block creation. The entry key comes from the row's position: the third row gives
            // Keys[2].AccountProvider.
            foreach (var item in (model.Keys ?? new List<LicenseInventoryKeyInLineGridVM>()))
            {
                ModelState.Remove($"Keys[{model.Keys.IndexOf(item)}].AccountProvider");
            }

            // This second check catches the zero-quantity error and any other model errors left
            // after the AccountProvider entries are removed.
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("Create", model);
            }

            try
            {
                // Only AssetCITypeId is set on the command directly. The other inventory values
                // travel as mapped attribute values.
                InventoryLicensesCommand postModel = new InventoryLicensesCommand()
                {
                    AssetCITypeId = model.AssetCITypeId,
                };
                postModel.AttributeValues = model.MappAttributes(mapper);
                postModel.Keys = new List<LicenseInventoryKeyDto>();
                foreach (var item in (model.Keys ?? new List<LicenseInventoryKeyInLineGridVM>()))
                {
                    // Dates arrive from the inline grid as text in the dd.MM.yyyy hh:mm layout. A
                    // failed parse leaves the default DateTime, which the mapping below turns into
                    // null. A blank or differently laid out date is therefore sent as no date
                    // rather than rejected.
                    DateTime.TryParseExact(item.ActivationDate, "dd.MM.yyyy hh:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime activationDate);
                    DateTime.TryParseExact(item.UserBirthDate, "dd.MM.yyyy hh:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime birthDate);
                    postModel.Keys.Add(new LicenseInventoryKeyDto
                    {
                        Id = item.Id,
                        Key = item.Key,
                        Description = item.Description,
                        CardKey = item.CardKey,
                        ActivationDate = activationDate == default ? null : activationDate,
                        CompanyName = item.CompanyName,
                        AccountProvider = item.AccountProvider,
                        UserPassword = item.UserPassword,
                        UserEmail = item.UserEmail,
                        UserFirstName = item.UserFirstName,
                        UserLastName = item.UserLastName,
                        UserName = item.UserName,
                        UserBirthDate = birthDate == default ? null : birthDate,
                        UserPhone = item.UserPhone,
                    });
                }
                // Only 201 Created counts as success. For any other status the response errors are
                // copied into ModelState and the form is shown again.
                var response = await apiContext.LicenseInventoryClient.CreateAsync(postModel);
                if (response.StatusCode != HttpStatusCode.Created)
                {
                    ApplyModelErrors(response);
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception exc)
            {
                // Exceptions from building or sending the command become a form-level error
                // message instead of propagating.
                ModelState.AddModelError("", exc.Message);
                return await JsonNotSucceedCreatePartial(model);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Builds a read-only view of an existing inventory with its CI relations grid. The form is
        /// constructed the same way as in Edit.
        /// </summary>
        public async Task<ActionResult> GetInventoryPartialView(Guid inventoryId)
        {
            LicenseInventoryDto inventory = await apiContext.LicenseInventoryClient.GetAsync(inventoryId);

            var iFormAttributes = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.LicenseInventory);
            var allDictionaryDefinitions = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            LicenseInventoryFormVM model = new LicenseInventoryFormVM(iFormAttributes, inventory, allDictionaryDefinitions, mapper);
            model.AssetCITypeId = (await apiContext.AssetCITypes.GetBySystemCodeAsync(SystemAssetCITypeCode.License)).FirstOrDefault()?.Id ?? null;
            await model.Translate(translationService);

            model.RelationsGrid = new Models.CMDB.CIRelation.CIRelationGridVM(inventoryId);
            // The relations grid's edit, delete and disable actions are each enabled only when the
            // current user holds the matching permission.
            model.RelationsGrid.CrudEditEnabled = User.HasPermission(PermissionCode.PossibilityToEditCIRelation);
            model.RelationsGrid.CrudDeleteEnabled = User.HasPermission(PermissionCode.PossibilityToRemoveCIRelation);
            model.RelationsGrid.CrudDisableEnabled = User.HasPermission(PermissionCode.PossibilityToDisableCIRelation);

            // Disabling every attribute and setting Readonly stops the form view from offering
            // edits in this display.
            model.Attributes.ForEach(x => x.Enabled = false);
            model.Readonly = true;
            // The relations grid is initialized against the API and translated before its report
            // settings are applied.
            await model.RelationsGrid.Initialize(apiContext, translationService);
            await this.InitializedGridReport<Models.CMDB.CIRelation.CIRelationGridVM>(model.RelationsGrid);
            return PartialView("~/Views/Partial/LicenseInventories/LicenseInventoryFormView.cshtml", model);
        }

        /// <summary>
        /// Loads the inventory and builds the form the same way as the read-only view, but leaves
        /// the attributes enabled.
        /// </summary>
        public async Task<ActionResult> Edit(Guid id)
        {
            LicenseInventoryDto inventory = await apiContext.LicenseInventoryClient.GetAsync(id);
            var iFormAttributes = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.LicenseInventory);
            var allDictionaryDefinitions = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            LicenseInventoryFormVM model = new LicenseInventoryFormVM(iFormAttributes, inventory, allDictionaryDefinitions, mapper);
            model.AssetCITypeId = (await apiContext.AssetCITypes.GetBySystemCodeAsync(SystemAssetCITypeCode.License)).FirstOrDefault()?.Id ?? null;
            await model.Translate(translationService);

            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> Edit(LicenseInventoryFormVM model)
        {
            // Unlike Create, an edit has no quantity check and keeps the AccountProvider
            // validation entries of the inline keys.
            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);
            if (!ModelState.IsValid)
                return await JsonNotSucceedEditPartial(model);

            try
            {
                // The update command carries no id of its own. The inventory id is passed
                // separately to UpdateAsync.
                UpdateLicenseInventoryCommand postModel = new UpdateLicenseInventoryCommand()
                {
                };
                postModel.AttributeValues = model.MappAttributes(mapper);

                // The key list is rebuilt from the posted rows with the same date parsing as
                // Create, so the command carries every posted row.
                postModel.Keys = new List<LicenseInventoryKeyDto>();
                foreach (var item in (model.Keys ?? new List<LicenseInventoryKeyInLineGridVM>()))
                {
                    DateTime.TryParseExact(item.ActivationDate, "dd.MM.yyyy hh:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime activationDate);
                    DateTime.TryParseExact(item.UserBirthDate, "dd.MM.yyyy hh:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime birthDate);
                    postModel.Keys.Add(new LicenseInventoryKeyDto
                    {
                        Id = item.Id,
                        Key = item.Key,
                        Description = item.Description,
                        CardKey = item.CardKey,
                        ActivationDate = activationDate == default ? null : activationDate,
                        CompanyName = item.CompanyName,
                        AccountProvider = item.AccountProvider,
                        UserPassword = item.UserPassword,
                        UserEmail = item.UserEmail,
                        UserFirstName = item.UserFirstName,
                        UserLastName = item.UserLastName,
                        UserName = item.UserName,
                        UserBirthDate = birthDate == default ? null : birthDate,
                        UserPhone = item.UserPhone,
                    });
                }
                // model.Id must be set. If it is null, the Value access throws inside the try and
                // the catch below reports it as a form error.
                var response = await apiContext.LicenseInventoryClient.UpdateAsync(postModel, model.Id!.Value);
                // Updates expect 200 OK, whereas Create expects 201 Created.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    ApplyModelErrors(response);
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception exc)
            {
                ModelState.AddModelError("", exc.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            // Success is signalled with a Content flag rather than JsonSucced.
            return Json(new { Content = true });
        }

        /// <summary>
        /// Expects a comma-separated list of inventory ids. An entry that is not a valid Guid
        /// throws during parsing. The parsed ids are stored on the selection model for the post.
        /// </summary>
        public IActionResult AssignPersons(string licenseInventoryIds)
        {
            var guids = licenseInventoryIds.Split(",").Select(x => new Guid(x)).ToList();
            SelectLicenseChildPersonsVM result = new SelectLicenseChildPersonsVM()
            {
                LicenseInventoryIds = guids,
            };
            return PartialView("AssignPersons", result);
        }

        [HttpPost]
        public async Task<IActionResult> AssignPersons(SelectLicenseChildPersonsVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("AssignPersons", model);
            }

            // Info messages are gathered across all calls but are shown only when no call produced
            // an error.
            var infoList = new List<string>();
            try
            {
                var errorList = new List<string>();
                // Every selected license is assigned to every selected person, with one API call
                // per pair. Two licenses and three persons make six calls.
                foreach (var licenseId in model.LicenseInventoryIds)
                {
                    foreach (var personId in model.PersonIds)
                    {
                        var command = new AssignLicenseToPersonCommand()
                        {
                            LicenseInventoryId = licenseId,
                            PersonId = personId,
                        };
                        var response = await apiContext.LicenseInventoryClient.AssignLicenseToPerson(command);
                        // A failed call adds its error and info messages to the lists. A failure
                        // whose response carries no messages leaves both lists unchanged.
                        if (response != HttpStatusCode.OK)
                        {
                            var responseErrorList = response.GetErrorList();
                            if (responseErrorList != null && responseErrorList.Count > 0)
                            {
                                errorList.AddRange(responseErrorList);
                            }
                            var respondeInfoList = response.GetInfoList();
                            if (respondeInfoList != null && respondeInfoList.Count > 0)
                            {
                                infoList.AddRange(respondeInfoList);
                            }
                        }
                    }
                }

                // The errors are added to ModelState, and the AssignPersons view is rendered to a
                // string. That string is returned in Errors with Succeeded set to false.
                if (errorList.Any())
                {
                    errorList.ForEach(x => ModelState.AddModelError("", x));
                    string errorView = await this.RenderViewAsync("AssignPersons", model, true);
                    return Json(new { Succeeded = false, Errors = errorView });
                }
                else
                {
                    if (infoList.Any())
                    {
                        // Info notifications are issued only on this no-error branch.
                        infoList.ForEach(async x => await Notify(x, ResultMessageLevel.Info));
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception from any call stops the remaining assignments and re-renders the
                // dialog with the exception message.
                ModelState.AddModelError("", exc.Message);
                return await JsonNotSucceedPartial("AssignPersons", model);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Parses the ids the same way AssignPersons does and opens the asset picker with
        /// AgentableAssets set.
        /// </summary>
        public IActionResult SelectAssets(string licenseInventoryIds)
        {
            var guids = licenseInventoryIds.Split(",").Select(x => new Guid(x)).ToList();
            SelectLicenseChildAssetsVM result = new SelectLicenseChildAssetsVM()
            {
                AgentableAssets = true,
                LicenseInventoryIds = guids,
            };
            return PartialView("SelectAssets", result);
        }

        [HttpPost]
        public async Task<IActionResult> SelectAssets(SelectLicenseChildAssetsVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("SelectAssets", model);
            }
            // Nothing is assigned here. The action only returns one pair per license and asset,
            // each with the names and whether the relation already exists.
            var result = new List<Models.AssetManagement.Licenses.LicenseInventoryAssetRelationPairVM>();

            foreach (var licenseId in model.LicenseInventoryIds)
            {
                foreach (var assetId in model.AssetIds)
                {
                    // Each pair costs three API calls: the existence check and both name lookups,
                    // with names fetched again for every pair. Two licenses and five assets make
                    // ten pairs and thirty calls.
                    bool relationExists = await apiContext.Assets.IsAssetAssignedToLicenseQuery(assetId, licenseId);
                    string assetName = await apiContext.Assets.GetAssetNameById(assetId);
                    string lName = await apiContext.LicenseInventoryClient.GetLicenseInventoryNameById(licenseId);

                    result.Add(new Models.AssetManagement.Licenses.LicenseInventoryAssetRelationPairVM
                    {
                        LicenseInventoryId = licenseId,
                        LicenseInventoryName = lName,
                        AssetId = assetId,
                        AssetName = assetName,
                        Exists = relationExists,
                    });
                }
            }

            // The response keys are Succeded and Values, spelled exactly as written here.
            return Json(new { Succeded = true, Values = result });
        }

        /// <summary>
        /// Receives the pairs as the JSON body and assigns each one with its own call. The Exists
        /// flag is not read, so pairs that are already related are sent too.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> AssignAssets([FromBody]List<Models.AssetManagement.Licenses.LicenseInventoryAssetRelationPairVM> values)
        {
            var infoList = new List<string>();
            try
            {
                var errorList = new List<string>();
                foreach (var item in values)
                {
                    var command = new AssignLicenseToAssetCommand()
                    {
                        LicenseInventoryId = item.LicenseInventoryId,
                        AssetId = item.AssetId,
                    };
                    var response = await apiContext.LicenseInventoryClient.AssignLicenseToAsset(command);
                    // As in AssignPersons, a failed call adds only the messages its response
                    // carries.
                    if (response != HttpStatusCode.OK)
                    {
                        var responseErrorList = response.GetErrorList();
                        if (responseErrorList != null && responseErrorList.Count > 0)
                        {
                            errorList.AddRange(responseErrorList);
                        }
                        var respondeInfoList = response.GetInfoList();
                        if (respondeInfoList != null && respondeInfoList.Count > 0)
                        {
                            infoList.AddRange(respondeInfoList);
                        }
                    }
                }

                // Errors and info messages are both sent as notifications, and the action still
                // returns success. Failed pairs reach the user only through those notifications.
                if (errorList.Any())
                {
                    errorList.ForEach(async x => await Notify(x, ResultMessageLevel.Error));
                }
                if (infoList.Any())
                {
                    infoList.ForEach(async x => await Notify(x, ResultMessageLevel.Info));
                }
            }
            catch (Exception exc)
            {
                // A thrown exception, including a null body making the loop fail, is notified as
                // its full text. The action then still returns success.
                await Notify(exc.ToString(), ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Only 204 No Content from the API counts as a removal. Any other status becomes a plain
        /// 400 with no body.
        /// </summary>
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await apiContext.LicenseInventoryClient.RemoveAsync(id);
            if (response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

    }
}
