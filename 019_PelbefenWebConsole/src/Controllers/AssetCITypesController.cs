/*
 * Serves the MVC endpoints for managing asset and configuration-item types: JSON feeds for tree,
 * grid and drop-down widgets, the create, edit, clone and remove dialogs, relation permits and a
 * details page. Data comes from typed API clients, is mapped with AutoMapper into view models, and
 * goes back as JSON, partial views or Kendo data source results. Creating, editing, cloning and
 * removing a type also maintains predefined grid views tied to the type id.
 * CreateViewForAssetCIType builds a view for one grid key and adds the type id to the filters of
 * its ancestors' views. RemoveViewForAssetCIType deletes the type's views and takes its id out of
 * those ancestor filters; both go through UpdateParentView and reset the changed views for all
 * users. The type must already exist on the server, with its Id set, before any view is created
 * for it.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.API.WebApi;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelationPermit;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Helpers;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.UIConfiguration;
using Pelbefen.Web.DTO.Settings.UIViewDataFilter;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    public class AssetCITypesController : FileUploadController
    {
        /// <summary>
        /// Localizes validation and notification texts and is passed on to grid and attribute
        /// view-model builders.
        /// </summary>
        private readonly IStringLocalizer<AssetCITypesController> _localizer;
        /// <summary>
        /// Typed client for the type API; most reads and writes here go through it, though some
        /// calls use apiContext.AssetCITypes instead.
        /// </summary>
        private readonly AssetCITypesClient _ciTypesClient;
        /// <summary>
        /// Loads relation permits, optionally expanded with their parent type, child type and
        /// relation type.
        /// </summary>
        private readonly CIRelationPermitClient _ciRelationPermitClient;
        /// <summary>
        /// Supplies the localization settings whose UserAvalaibleLanguages decide which translation
        /// inputs the create and edit forms show.
        /// </summary>
        private readonly TranslationService translationService;

        public AssetCITypesController(ApiContext apiContext, IStringLocalizer<AssetCITypesController> localizer, AssetCITypesClient ciTypesClient, CIRelationPermitClient ciRelationPermitClient,  NotificationService notificationService, IMapper mapper, TranslationService translationService)
            : base(apiContext, notificationService, mapper)
        {
            _localizer = localizer;
            _ciTypesClient = ciTypesClient;
            _ciRelationPermitClient = ciRelationPermitClient;
            this.translationService = translationService;
            // The base constructor also receives apiContext; this assignment sets the inherited
            // field here as well.
            this.apiContext = apiContext;
        }

        /// <summary>
        /// Shows the type grid for one availability. Only Asset and ConfigurationItem are checked
        /// against FullAccessToCIRelationTypes; any other value reaches the grid setup without this
        /// check.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Index(Guid? viewDefinitionId, AssetCIType awaiableFor)
        {
            if (awaiableFor == AssetCIType.Asset && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }
            if (awaiableFor == AssetCIType.ConfigurationItem && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }
            // The grid model carries the availability so the grid's data requests can pass it back
            // to All.
            var report = new AssetCITypeGridVM(_localizer);
            report.awaiableFor = awaiableFor;
            // The grid is initialized before GridResult, which may apply the saved view given by
            // viewDefinitionId.
            await this.InitializedGridReport(report, viewDefinitionId);
            return await this.GridResult(report, viewDefinitionId);
        }

        [MarkedAsNotSecured("Required for system to function", SecurityRisk.Low)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, Guid? Id, AssetCIType awaiableFor)
        {
            var types = await _ciTypesClient.GetAllAwaiableFor(awaiableFor);
            var ciTypes = mapper.Map<List<AssetCITypeVM>>(types).OrderBy(x => x.NameTranslated).ToList();
            var result = ciTypes.ToTreeDataSourceResult(request, e => e.Id, e => e.ParentId, e => e);
            return Json(result);
        }

        /// <summary>
        /// Returns the types for a filter drop-down tree; each mapped view model is cast to
        /// IDropDownTreeItemModel and handed to the converter, which builds the tree structure.
        /// </summary>
        public async Task<JsonResult> GetAllForFilter(AssetCIType type)
        {
            var ddConverter = new DropDownTreeItemModelConverter();

            var types = await apiContext.AssetCITypes.GetAllAwaiableFor(type);
            var ciTypes = mapper.Map<List<AssetCITypeVM>>(types);
            var result = ddConverter.Convert(ciTypes.Cast<IDropDownTreeItemModel>().ToList());
            return Json(result);
        }

        [MarkedAsNotSecured("Required for system to function", SecurityRisk.Low)]
        public async Task<JsonResult> AllChildsForCIType(Guid? id, AssetCIType awaiableFor = AssetCIType.AssetAndConfigurationItem)
        {
            var types = await _ciTypesClient.GetAllAwaiableFor(awaiableFor);
            var ciTypes = mapper.Map<List<AssetCITypeVM>>(types);
            var result = ciTypes.Where(x => x.ParentId == id).Select(x => new
            {
                x.Id,
                Name = x.NameTranslated,
                Checked = ciTypes.Any(child => child.ParentId == x.Id)
            }).OrderBy(x => x.Name).ToList();
            return Json(result);
        }


        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AllRelationPermits([DataSourceRequest] DataSourceRequest request, Guid? ciTypeId)
        {
            if (!this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes) && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }

            List<CIRelationPermitDto> entities;

            if (ciTypeId != null)
            {
                // The With calls choose which related objects the API embeds before the query
                // runs.
                entities = await _ciRelationPermitClient.WithChildConfigurationItemType().WithParentConfigurationItemType().WithConfigurationItemRelationType().GetAllForCITypeAsync(ciTypeId.Value);
            }
            else
            {
                entities = await _ciRelationPermitClient.WithChildConfigurationItemType().WithParentConfigurationItemType().WithConfigurationItemRelationType().GetAllAsync();
            }
            var CIRelationPermits = mapper.Map<List<CIRelationPermitVM>>(entities);
            return Json(CIRelationPermits.ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("Required for system function", SecurityRisk.Low)]
        public async Task<IActionResult> GetCITypes(Guid? id, AssetCIType awaiableFor)
        {

            var types = await _ciTypesClient.GetAllAwaiableFor(awaiableFor);
            // Sorting comes before the filtering below, so both the returned level and each node's
            // Children list keep alphabetical order.
            var ciTypes = types.OrderBy(x => x.NameTranslated).ToList();

            var items = ciTypes.Where(x => x.ParentId == id).ToList();
            foreach (var i in items)
            {
                // Children is filled only to compute HasChildren below; the children themselves
                // are not returned.
                i.Children = ciTypes.Where(x => x.ParentId == i.Id).ToList();
            }


            var result = items.Select(i => new
            {
                Id = i.Id,
                NameTranslated = i.NameTranslated,
                ImageUrl = $"/images/cache/{i.IconFileResourceId}",
                Icon = i.Icon,
                LoadOnDemand = i.HierarchyDepthToLoad,
                HasChildren = i.Children.Count() > 0
            }).ToList();

            return Json(result);
        }

        [MarkedAsNotSecured("Required for system function", SecurityRisk.Low)]
        public async Task<IActionResult> GetPath(Guid id, AssetCIType awaiableFor)
        {
            var types = await _ciTypesClient.GetAllAwaiableFor(awaiableFor);
            var allTypes = types.ToList();

            var selected = allTypes.FirstOrDefault(x => x.Id == id);
            var path = new List<AssetCITypeDto>();
            var visitedIds = new HashSet<Guid>();
            // visitedIds stops the walk when an id comes up a second time, so a cycle in the
            // parent links cannot loop forever.
            while (selected != null && visitedIds.Add(selected.Id))
            {
                var parent = allTypes.FirstOrDefault(x => x.Id == selected.ParentId);
                if (parent == null)
                    break;
                path.Add(parent);
                selected = parent;
            }
            path.Reverse();

            return Json(path);
        }

        [MarkedAsNotSecured("Required for system function", SecurityRisk.Low)]
        public async Task<IActionResult> GetCIType(Guid id)
        {
            var type = await _ciTypesClient.GetAssetCITypeFullPathName(id);
            return Json(type);
        }

        [MarkedAsNotSecured("Required for system to function", SecurityRisk.Low)]
        public async Task<IActionResult> GetClientAssetCITypes([DataSourceRequest] DataSourceRequest request, AssetCIType awaiableFor)
        {
            var types = await _ciTypesClient.GetAllClientAwaiableFor(awaiableFor);
            var result = types.Select(i => new
            {
                Id = i.Id,
                NameTranslated = i.NameTranslated,
                ImageUrl = $"/images/cache/{i.IconFileResourceId}",
                Icon = i.Icon,
                LoadOnDemand = false
            }).ToList();

            return Json(result);
        }

        [MarkedAsSecured("This action is secured internally.")]
        public IActionResult GetCITypesTreeListView()
        {
            if (!this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes) && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }
            return PartialView("~/Views/Partial/AssetCITypes/AssetCITypesTreeListView.cshtml");
        }

        [MarkedAsSecured("This action is secured internally.")]
        public IActionResult GetCITypesTreeView(AssetCIType awaiableFor)
        {
            if (!this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes) && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }
            return PartialView("~/Views/Partial/AssetCITypes/AssetCITypesTreeView.cshtml", awaiableFor);
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Create(Guid? parentId, AssetCIType awaiableFor)
        {
            if (!this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes) && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }
            var parentType = new AssetCITypeDto();
            if (parentId != null)
            {
                parentType = await apiContext.AssetCITypes.GetAsync((Guid)parentId);
            }
            var settings = await translationService.GetLocalizationSettings();

            var model = new AssetCITypePageVM
            {
                CIType = new AssetCITypeVM(settings.UserAvalaibleLanguages)
                {
                    AwailableForAsset = awaiableFor == AssetCIType.Asset,
                    AwailableForCI = awaiableFor == AssetCIType.ConfigurationItem,
                    ParentId = parentId,
                
                },
                ImageUpload = new ImageUploadVM("AssetCITypes", this.User.GetDralaDexId().Value, ImageContainerSize.Small)
            };

            return PartialView(model);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Create(AssetCITypePageVM model)
        {
            if (!this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes) && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }
            if (!this.ModelState.IsValid)
            {
                var failHtml = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, errorView = failHtml });
            }

            // At least one availability box must be ticked; otherwise no availability value could
            // be stored.
            if (!model.CIType.AwailableForAsset && !model.CIType.AwailableForCI)
            {
                this.ModelState.AddModelError("", _localizer["Asset or configuration item is required!"].Value);
                var failHtml = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, errorView = failHtml });
            }

            try
            {
                // The two boxes fold into one enum stored as int: both give
                // AssetAndConfigurationItem, only CI gives ConfigurationItem, and only Asset, the
                // one case left after the check above, gives Asset.
                model.CIType.AwailableForAssetCI = (int)(model.CIType.AwailableForAsset && model.CIType.AwailableForCI ? AssetCIType.AssetAndConfigurationItem :
                    model.CIType.AwailableForCI == true ? AssetCIType.ConfigurationItem
                    : AssetCIType.Asset);

                var cmd = mapper.Map<CreateAssetCITypeCommand>(model.CIType);
                // The icon comes from the upload component, not from the mapped type.
                cmd.IconFileResourceId = model.ImageUpload.ImageId;

                var result = await _ciTypesClient.CreateAsync(cmd);
                if (result.StatusCode == HttpStatusCode.Created)
                {
                    // The new id must be set before the view helpers run, because they use it as
                    // the view's DefaultCode and as the filter value.
                    model.CIType.Id = result.Content.Id;

                    if (model.CIType.AwailableForAsset)
                    {
                        // The assets grid gets two views, one with isAgent true and one with
                        // false, which yields an agent view and a user view.
                        await CreateViewForAssetCIType(HorizonGridKey.GridAssets, null, model, true);
                        await CreateViewForAssetCIType(HorizonGridKey.GridAssets, null, model, false);
                    }

                    if (model.CIType.AwailableForCI)
                    {
                        // The configuration-item grid gets only the agent view (isAgent true).
                        await CreateViewForAssetCIType(HorizonGridKey.GridConfigurationItems, null, model, true);
                    }
                }
                result.ApplyModelErrorsAsync(ModelState);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                var failHtml = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, errorView = failHtml });
            }

            return Json(new { success = true, });
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> CreateViewsForType([FromQuery] Guid id, [FromQuery] Guid? sourceId = default)
        {
            if (!this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes) && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }
            var ciType = await _ciTypesClient.GetAsync(id);
            var settings = await translationService.GetLocalizationSettings();

            // The page model is built from the stored type, so its availability flags decide which
            // grids get views.
            var model = new AssetCITypePageVM(ciType, mapper)
            {
                ImageUpload = new ImageUploadVM(ciType.IconFileResourceId, "AssetCITypes", this.User.GetDralaDexId().Value, ImageContainerSize.Small, "")
            };

            if (model.CIType.AwailableForAsset)
            {
                await CreateViewForAssetCIType(HorizonGridKey.GridAssets, sourceId, model, true);
                await CreateViewForAssetCIType(HorizonGridKey.GridAssets, sourceId, model, false);
            }

            if (model.CIType.AwailableForCI)
            {
                await CreateViewForAssetCIType(HorizonGridKey.GridConfigurationItems, sourceId, model);
            }

            return JsonSucced();
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Edit(Guid id, AssetCIType awaiableFor)
        {
            if (!this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes) && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }
            var ciType = await _ciTypesClient.GetAsync(id);
            var settings = await translationService.GetLocalizationSettings();



            var model = new AssetCITypePageVM(ciType, mapper)
            {

                ImageUpload = new ImageUploadVM(ciType.IconFileResourceId, "AssetCITypes", this.User.GetDralaDexId().Value, ImageContainerSize.Small, "")

            };
            // Name and Description are created when absent, then padded so every user-available
            // language has an entry the form can edit.
            model.CIType.Name ??= new TranslationInlineVM(settings.UserAvalaibleLanguages);
            model.CIType.Description ??= new TranslationInlineVM(settings.UserAvalaibleLanguages);
            model.CIType.Name.AddMissingTranslations(settings.UserAvalaibleLanguages);
            model.CIType.Description.AddMissingTranslations(settings.UserAvalaibleLanguages);
            return PartialView(model);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Edit(AssetCITypePageVM model)
        {
            if (!this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes) && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }
            if (!this.ModelState.IsValid)
            {
                var failHtml = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, errorView = failHtml });
            }
            if (!model.CIType.AwailableForAsset && !model.CIType.AwailableForCI)
            {
                this.ModelState.AddModelError("", _localizer["Asset or configuration item is required!"].Value);
                var failHtml = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, errorView = failHtml });
            }
            try
            {
                var oldType = await apiContext.AssetCITypes.GetAsync(model.CIType.Id.Value);
                // When a type had a parent and moves to another parent or to none, its views are
                // deleted and its id is removed from the old ancestors' filters. Any availability
                // other than ConfigurationItem counts as having asset views, and any other than
                // Asset as having CI views.
                if (oldType.ParentId != null && oldType.ParentId != model.CIType.ParentId)
                {
                    if (oldType.AwailableForAssetCI != (int)AssetCIType.ConfigurationItem)
                    {
                        await RemoveViewForAssetCIType(HorizonGridKey.GridAssets, oldType);
                    }

                    if (oldType.AwailableForAssetCI != (int)AssetCIType.Asset)
                    {
                        await RemoveViewForAssetCIType(HorizonGridKey.GridConfigurationItems, oldType);
                    }
                }

                model.CIType.AwailableForAssetCI = (int)(model.CIType.AwailableForAsset && model.CIType.AwailableForCI ? AssetCIType.AssetAndConfigurationItem :
                                   model.CIType.AwailableForCI == true ? AssetCIType.ConfigurationItem
                                   : AssetCIType.Asset);
                var cmd = mapper.Map<UpdateAssetCITypeCommand>(model.CIType);
                cmd.IconFileResourceId = model.ImageUpload.ImageId;


                var result = await _ciTypesClient.UpdateAsync(cmd, model.CIType.Id.Value);
                // A Conflict response carries validation errors; they are copied into ModelState
                // and the dialog is re-rendered only if any were added.
                if (result.StatusCode == HttpStatusCode.Conflict)
                {
                    ApplyModelErrors(result);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }

                bool assetViewAdded = false;
                bool ciViewAdded = false;
                if (result.StatusCode == HttpStatusCode.OK)
                {
                    // Check if parent ID was add or remove. Accordingly remove or add view.
                    if (model.CIType.ParentId != null && oldType.ParentId != model.CIType.ParentId)
                    {
                        if (model.CIType.AwailableForAsset)
                        {
                            await CreateViewForAssetCIType(HorizonGridKey.GridAssets, null, model, true);
                            await CreateViewForAssetCIType(HorizonGridKey.GridAssets, null, model, false);
                            assetViewAdded = true;
                        }

                        if (model.CIType.AwailableForCI)
                        {
                            await CreateViewForAssetCIType(HorizonGridKey.GridConfigurationItems, null, model);
                            ciViewAdded = true;
                        }
                    }

                    // If availability changed, add view
                    if (model.CIType.AwailableForAsset && oldType.AwailableForAssetCI == (int)AssetCIType.ConfigurationItem && !assetViewAdded)
                    {
                        await CreateViewForAssetCIType(HorizonGridKey.GridAssets, null, model, true);
                        await CreateViewForAssetCIType(HorizonGridKey.GridAssets, null, model, false);
                    }

                    // Likewise, a type that was asset-only and now also allows CIs gets its CI
                    // view.
                    if (model.CIType.AwailableForCI && oldType.AwailableForAssetCI == (int)AssetCIType.Asset && !ciViewAdded)
                    {
                        await CreateViewForAssetCIType(HorizonGridKey.GridConfigurationItems, null, model);
                    }
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var failHtml = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, errorView = failHtml });
            }

            return Json(new { success = true, });
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Details(Guid id)
        {
            if (!this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes) && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }
            var ciType = await _ciTypesClient.GetAsync(id);


            var assetFormDefinitionResult = await apiContext.FormDefinition.GetAssetCIFormDefinition(new GetAssetCIFormDefinitionListQuery() { AssetCITypeId = ciType.Id });
            // Only the first form definition returned for the type is used; the lines after it
            // need this form's Id.
            var assetFormDefinition = assetFormDefinitionResult?.Content?.FirstOrDefault();
            var tabs = await apiContext.FormAttributeTabClient.GetAllForForm(assetFormDefinition.Id);
            var attributes = (await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(assetFormDefinition.Id)).ToList();

            var mapper = this.mapper;
            // The cached dictionary definitions are mapped once so the attribute builder can
            // resolve dictionary-based attributes.
            var dictionaries = await apiContext.CachedDictionaryDefinitions.GetAllAsync();
            var mappedDictionaries = mapper.Map<List<DictionaryDefinitionVM>>(dictionaries);
            var model = new AssetCITypeDetailsVM
            {
                FormId = assetFormDefinition.Id,
                AssetCIType = mapper.Map<AssetCITypeVM>(ciType),
                CIRelationPermitGrid = new Pelbefen.Web.Console.Models.CMDB.CIRelationPermit.CIRelationPermitGridVM(id, true),
                Tabs = mapper.Map<List<FormAttributeTabVM>>(tabs),
                Attributes = new AttributeDefinitionsVMBuilder(_localizer, mappedDictionaries)._Build(attributes, mapper),
                AttributeAlignmentType = assetFormDefinition.AttributeAlignmentType
            };



            return View(model);


        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Remove(Guid id)
        {
            if (!this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes) && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }
            var type = await apiContext.AssetCITypes.GetAsync(id);
            var result = await _ciTypesClient.RemoveAsync(id);
            // Any status other than NoContent means the server refused; the user is notified and
            // the views are left alone.
            if (result != HttpStatusCode.NoContent)
            {
                await Notify(_localizer["Type cannot be deleted, check for\r\nconnections with assets/configuration items"].Value, ResultMessageLevel.Error);
                return new BadRequestResult();
            }

            // Same availability rule as in Edit: anything but ConfigurationItem has asset views,
            // anything but Asset has CI views.
            if (type.AwailableForAssetCI != (int)AssetCIType.ConfigurationItem)
            {
                await RemoveViewForAssetCIType(HorizonGridKey.GridAssets, type);
            }

            if (type.AwailableForAssetCI != (int)AssetCIType.Asset)
            {
                await RemoveViewForAssetCIType(HorizonGridKey.GridConfigurationItems, type);
            }
            return RedirectToAction("Index");
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> RemoveRelationPermit(Guid id)
        {
            if (!this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes) && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }
            var result = await apiContext.CIRelationPermits.RemoveAsync(id);
            if (result != HttpStatusCode.NoContent)
            {
                return new BadRequestResult();
            }

            return new NoContentResult();
        }

        /// <summary>
        /// Creates one predefined view for grid key, tied to the type through DefaultCode. isAgent
        /// null gives IsUser and IsAgent both true; true gives an agent-only view; false gives a
        /// user-only view. A source type's view, when given, supplies filters and configurations. A
        /// parent's view, when it exists, supplies configurations and triggers the ancestor filter
        /// updates.
        /// </summary>
        private async Task CreateViewForAssetCIType(string key, Guid? sourceCiTypeId, AssetCITypePageVM model, bool? isAgent = null)
        {
            // The factory gives the default filters for this grid key; the type id is added to the
            // asset or CI type list so the view shows only this type's records.
            var filters = UIViewDataFilterVMFactory.CreateFiltersForViewCode(key);

            filters.ForEach(x =>
            {
                if (x is UIAssetViewDataFilterVM assetFilter)
                {
                    assetFilter.AssetTypeIds.Add(model.CIType.Id.Value);
                }
                else if (x is UICIViewDataFilterVM ciFilter)
                {
                    ciFilter.CiTypeIds.Add(model.CIType.Id.Value);
                }
            });

            var createUIViewCommand = new CreateUIViewDefinitionCommand()
            {
                IsDefault = false,
                IsUserDefined = false,
                IsPredefined = true,
                Name = model.CIType.Name.GetTranslation(User.GetCulture()),
                IsUser = isAgent == null ? true : !isAgent.GetValueOrDefault() ? true : false,
                IsAgent = isAgent.GetValueOrDefault(true),
                DefaultCode = model.CIType.Id,
                ViewCode = key,
                UIViewDataFilters = filters.Select(x => new UIViewDataFilterDto
                {
                    Id = x.Id,
                    Key = x.Key,
                    Value = x.GetFilterString()
                }).ToList(),
                UIConfigurations = new List<UIConfigurationDto>()
            };


            // Clone from  View with key from another assetCITypeId
            if (sourceCiTypeId != null)
            {
                // Of the source type's views for this key, the one whose IsAgent matches this call
                // is picked; null isAgent matches agent views.
                var sourceView = (await apiContext.UserUIViewDefinitions.WithUIConfigurations().GetByKeyAndDefaultCodeAsync(key, sourceCiTypeId.Value)).FirstOrDefault(x => x.IsAgent == isAgent.GetValueOrDefault(true));
                if (sourceView != null)
                {
                    // Ids are cleared so the copied filters and configurations are saved as new
                    // rows of the new view instead of pointing at the source view.
                    sourceView.UIViewDataFilters?.ForEach(x =>
                    {
                        x.Id = Guid.Empty;
                        x.UIViewDefinitionId = Guid.Empty;
                    });
                    sourceView.UIConfigurations?.ForEach(x =>
                    {
                        x.Id = Guid.Empty;
                        x.UIViewDefinitionId = default;
                    });
                    // These copied filters replace the ones built above.
                    createUIViewCommand.UIViewDataFilters = sourceView.UIViewDataFilters;
                    createUIViewCommand.UIConfigurations = sourceView.UIConfigurations;
                }
            }

            // Clone from parent view with same key
            if (model.CIType.ParentId != null)
            {
                var parentViews = await apiContext.UserUIViewDefinitions.WithUIConfigurations().WithUIViewDataFilters().GetByKeyAndDefaultCodeAsync(key, model.CIType.ParentId.Value);
                var parentView = parentViews.FirstOrDefault(x => x.IsAgent == isAgent.GetValueOrDefault(true));
                if (parentView != null)
                {
                    // Configurations are copied from the parent view with fresh ids, replacing any
                    // taken from a source view.
                    createUIViewCommand.UIConfigurations = parentView.UIConfigurations.Select(x => new UIConfigurationDto
                    {
                        DralaDexId = x.DralaDexId,
                        Id = Guid.NewGuid(),
                        Key = x.Key,
                        Value = x.Value
                    }).ToList();
                    // Parent view: Update data filters
                    var parentType = await apiContext.AssetCITypes.GetAsync(model.CIType.ParentId.Value);
                    // Walks up to the root, and in the first view for this key at each level adds
                    // the new type id to the filters, then resets that view for all users so
                    // ancestor grids include the new type's records.
                    while (parentType != null)
                    {
                        var viewss = await apiContext.UserUIViewDefinitions.WithUIConfigurations().WithUIViewDataFilters().GetByKeyAndDefaultCodeAsync(key, parentType.Id);
                        var view = viewss.FirstOrDefault();
                        if (view != null)
                        {
                            await UpdateParentView(view, model.CIType.Id.Value, true);
                            await apiContext.UserUIViewDefinitions.ResetViewForAll(view.Id);
                        }
                        parentType = parentType.ParentId != null ? await apiContext.AssetCITypes.GetAsync(parentType.ParentId.Value) : null;
                    }

                }
            }

            // After a successful create the view is reset for all users, so everyone gets the
            // predefined version.
            var result = await apiContext.UserUIViewDefinitions.CreateAsync(createUIViewCommand);
            if (result.StatusCode == HttpStatusCode.Created)
            {
                // Restore all Users / ResetAll UIConfigurations
                await apiContext.UserUIViewDefinitions.ResetViewForAll(result.Content.Id);
            }
        }

        /// <summary>
        /// Deletes every view for this key tied to the type, then walks all ancestors and removes
        /// the type id from the filters of each of their views for the key, resetting each one for
        /// all users.
        /// </summary>
        private async Task RemoveViewForAssetCIType(string key, AssetCITypeDto type)
        {
            var views = await apiContext.UserUIViewDefinitions.GetByKeyAndDefaultCodeAsync(key, type.Id);
            foreach (var view in views)
            {
                await apiContext.UserUIViewDefinitions.RemoveAsync(view.Id);
            }

            if (type.ParentId != null)
            {
                var parentType = await apiContext.AssetCITypes.GetAsync(type.ParentId.Value);
                while (parentType != null)
                {
                    var viewss = await apiContext.UserUIViewDefinitions.WithUIConfigurations().WithUIViewDataFilters().GetByKeyAndDefaultCodeAsync(key, parentType.Id);
                    foreach (var pv in viewss)
                    {
                        if (pv != null)
                        {
                            await UpdateParentView(pv, type.Id, false);
                            await apiContext.UserUIViewDefinitions.ResetViewForAll(pv.Id);
                        }
                    }
                    parentType = parentType.ParentId != null ? await apiContext.AssetCITypes.GetAsync(parentType.ParentId.Value) : null;
                }
            }
        }

        /// <summary>
        /// Sends an update that copies the view's settings and rewrites its AssetDataFilter and
        /// CIDataFilter entries, adding childId when create is true and removing it otherwise.
        /// Filters with other keys are not put into the command, and no configurations are sent.
        /// </summary>
        private async Task UpdateParentView(UIViewDefinitionDto parentView, Guid childId, bool create)
        {
            var updateCommand = new UpdateUIViewDefinitionCommand()
            {
                Id = parentView.Id,
                Name = parentView.Name,
                ViewType = parentView.ViewType,
                ViewCode = parentView.ViewCode,
                UserIdentityId = parentView.UserIdentityId,
                IsDefault = parentView.IsDefault,
                IsUserDefined = parentView.IsUserDefined,
                IsPredefined = parentView.IsPredefined,
                IsUser = parentView.IsPredefined,
                IsAgent = parentView.IsAgent,
                UIViewDataFilters = new List<UIViewDataFilterDto>(),
            };
            parentView.UIViewDataFilters.ForEach(x =>
            {
                if (x.Key == "AssetDataFilter")
                {
                    // The stored filter string is parsed, changed and serialized back under the
                    // same filter Id, so the existing filter row is updated.
                    var filter = UIAssetViewDataFilterVM.FromFilter(x.Value);
                    if (create)
                    {
                        filter.AssetTypeIds.Add(childId);
                    }
                    else
                    {
                        filter.AssetTypeIds.Remove(childId);
                    }
                    updateCommand.UIViewDataFilters.Add(new UIViewDataFilterDto
                    {
                        Id = x.Id,
                        Key = x.Key,
                        Value = filter.GetFilterString()
                    });
                }
                else if (x.Key == "CIDataFilter")
                {
                    var filter = UICIViewDataFilterVM.FromFilter(x.Value);
                    if (create)
                    {
                        filter.CiTypeIds.Add(childId);
                    }
                    else
                    {
                        filter.CiTypeIds.Remove(childId);
                    }
                    updateCommand.UIViewDataFilters.Add(new UIViewDataFilterDto
                    {
                        Id = x.Id,
                        Key = x.Key,
                        Value = filter.GetFilterString()

                    });
                }
            });
            var result = await apiContext.UserUIViewDefinitions.UpdateAsync(updateCommand, parentView.Id);

        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Clone(Pelbefen.Shared.Common.BusinessObjectType objectType, Guid id)
        {
            if (!this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes) && !this.User.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                return Forbid();
            }
            return await ClonePostAction(new CloneBusinessObjectFormVM
            {
                ClonedObjectId = id,
                ClonedObjectType = objectType
            }, apiContext.AssetCITypes);
        }

        /// <summary>
        /// Runs the clone and, on success, gives the copy its own predefined views. The clone's
        /// availability int is turned back into the two flags the view helpers read. The reply
        /// carries the new id so the client can open it.
        /// </summary>
        protected override async Task<IActionResult> ClonePostAction(CloneBusinessObjectFormVM model, ICloneApiClient client, string viewName = null)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial(viewName ?? nameof(Clone), model);
            }

            var cmd = new CloneCommand
            {
                ClonedObjectType = model.ClonedObjectType,
                ClonedObjectId = model.ClonedObjectId,
                CloneName = model.CloneName
            };

            var result = await client.CloneAsync(cmd);
            // Server errors are copied to ModelState and shown to the user before the success
            // check, so a failed clone still gives feedback.
            await ApplyModelErrorsAndNotiffyUserAsync(result);

            if (!result.IsSuccess)
            {
                return await JsonNotSucceedPartial(viewName ?? nameof(Clone), model);
            }

            var id = result.Content;
            var clonedType = await _ciTypesClient.GetAsync(id);

            var assetCiTypeModel = new AssetCITypePageVM
            {
                CIType = mapper.Map<AssetCITypeVM>(clonedType)
            };
            // AssetAndConfigurationItem sets both flags, while Asset or ConfigurationItem alone
            // sets one.
            assetCiTypeModel.CIType.AwailableForAsset = clonedType.AwailableForAssetCI == (int)AssetCIType.Asset || clonedType.AwailableForAssetCI == (int)AssetCIType.AssetAndConfigurationItem;
            assetCiTypeModel.CIType.AwailableForCI = clonedType.AwailableForAssetCI == (int)AssetCIType.ConfigurationItem || clonedType.AwailableForAssetCI == (int)AssetCIType.AssetAndConfigurationItem;


            if (assetCiTypeModel.CIType.AwailableForAsset)
            {
                await CreateViewForAssetCIType(HorizonGridKey.GridAssets, null, assetCiTypeModel, true);
                await CreateViewForAssetCIType(HorizonGridKey.GridAssets, null, assetCiTypeModel, false);
            }

            if (assetCiTypeModel.CIType.AwailableForCI)
            {
                await CreateViewForAssetCIType(HorizonGridKey.GridConfigurationItems, null, assetCiTypeModel, true);
            }

            // The new type's id is returned so the client can go to the copy.
            return Json(new { success = true, id = result.Content });
        }
    }
}
