/*
 * Manages UI item templates, which are styles tied to a business object type and a data filter
 * expression. Grid data and edit forms come from the remote API. Create and edit forms embed a
 * filter view model that GetFilterAsync chooses from the template's object type, and that filter
 * is rebuilt on every render, including re-renders after validation or API errors. The posted
 * filter text travels in Filters and FiltersMapped and is copied onto the API commands. Each
 * create, edit and removal stores a new Guid under the "itemStyles" cache key.
 */
using Microsoft.AspNetCore.Mvc;



using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using AutoMapper;



using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Models.Reports.Issue;
using Pelbefen.Web.Console.Models.Reports.CMDB;

using DNTCaptcha.Core;

using Pelbefen.Web.Console.Services;


using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Reports.Document;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Commands;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.DTO.Settings.Translation.Queries;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Queries;
using System.Net;
using Pelbefen.Web.Console.Models;


namespace Pelbefen.Web.Console.Controllers
{
    public class UIItemTemplatesController : BaseHorizonController
    {
        private IStringLocalizer<UIItemTemplatesController> _localizer;
        /// <summary>
        /// Localizers for the four filter view models; each is passed into its matching filter
        /// together with the shared localizer.
        /// </summary>
        private IStringLocalizer<IssueVM> _issueLocalizer;
        private IStringLocalizer<AssetVM> _assetLocalizer;
        private IStringLocalizer<DocumentVM> _documentLocalizer;
        private IStringLocalizer<ConfigurationItemVM> _ciLocalizer;
        private IStringLocalizer<SharedResource> _sharedlocalizer;
        /// <summary>
        /// Cache holding the "itemStyles" value, which writes replace with a fresh Guid.
        /// </summary>
        private readonly IMemoryCache memoryCache;
        public UIItemTemplatesController(
            ApiContext apiContext,
            NotificationService notifficationService,
            IStringLocalizer<IssueVM> issueLocalizer,
            IStringLocalizer<AssetVM> assetLocalizer,
            IStringLocalizer<DocumentVM> documentLocalizer,
            IStringLocalizer<ConfigurationItemVM> ciLocalizer,
            IStringLocalizer<SharedResource> sharedlocalizer,
            IMemoryCache memoryCache,
            IMapper mapper) : base(apiContext, notifficationService, mapper)
        {

            _issueLocalizer = issueLocalizer;
            _sharedlocalizer = sharedlocalizer;
            this.memoryCache = memoryCache;
            _assetLocalizer = assetLocalizer;
            _documentLocalizer = documentLocalizer;
            _ciLocalizer = ciLocalizer;
        }

        [MarkedAsSecured("Necessary for grid")]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {


            var result = await this.apiContext.UIItemTemplates.GetAllAsync();


            // Each DTO becomes a view model via FromDto; Kendo then applies the grid's paging,
            // sorting and filtering to the list in memory.
            List<UIItemTemplateVM> itemStyles = result.ConvertAll(UIItemTemplateVM.FromDto);

            return Json(itemStyles.ToDataSourceResult(request));
        }



        [AuthorizePolice(PermissionCode.FullAccessToSettings)]
        public async Task<ActionResult> StylesPartial(BusinessObjectType businessObjectType)
        {
            var template = new UIItemTemplateVM();

            // The partial gets an otherwise empty template whose only populated part is the filter
            // for the requested object type.
            template.Filter = await GetFilterAsync(businessObjectType);

            return PartialView("~/Views/Partial/UIItemTemplates/_StylesPartialView.cshtml", template);
        }


        /// <summary>
        /// Builds and initializes the filter view model for an object type: Issue, Asset, Document
        /// and ConfigurationItem each get their own filter, and any other type yields null. For
        /// example, Asset produces an AssetManagementFilterVM named "FilterAssetManagement",
        /// initialized with the API context and the mapper.
        /// </summary>
        private async Task<IFilter> GetFilterAsync(BusinessObjectType businessObjectType)
        {
            IFilter filter = null;
            if (businessObjectType == BusinessObjectType.Issue)
            {
                filter = new IssueFilterVM(_issueLocalizer, _sharedlocalizer, false, false, "FilterIssue");
                await ((IssueFilterVM)filter).Initialize(apiContext, mapper);
            }
            if (businessObjectType == BusinessObjectType.Asset)
            {
                filter = new AssetManagementFilterVM(_assetLocalizer, _sharedlocalizer, "FilterAssetManagement");
                await ((AssetManagementFilterVM)filter).Initialize(apiContext, mapper);
            }
            if (businessObjectType == BusinessObjectType.Document)
            {
                // The document filter is initialized with the API context only, without the
                // mapper.
                filter = new DocumentFilterVM(_documentLocalizer, _sharedlocalizer, false);
                await ((DocumentFilterVM)filter).Initialize(apiContext);
            }
            if (businessObjectType == BusinessObjectType.ConfigurationItem)
            {
                filter = new Models.Reports.Configurationitem.ConfigurationItemFilterVM(_ciLocalizer, _sharedlocalizer);
                await ((Models.Reports.Configurationitem.ConfigurationItemFilterVM)filter).Initialize(apiContext, mapper);
            }
            return filter;
        }

        [AuthorizePolice(PermissionCode.FullAccessToSettings)]
        public async Task<ActionResult> Create()
        {
            UIItemTemplateVM model = new UIItemTemplateVM();
            // The new template's default ObjectType decides which filter the blank form shows.
            model.Filter = await GetFilterAsync(model.ObjectType);
            return PartialView("Create", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToSettings)]
        public async Task<IActionResult> Create(UIItemTemplateVM model)
        {

            if (!ModelState.IsValid)
            {
                // The filter is rebuilt from the posted object type and its expression restored
                // from Filters, so the re-rendered form keeps the user's filter.
                model.Filter = await GetFilterAsync(model.ObjectType);
                model.Filter.Expression = model.Filters;
                var renderedView = await this.RenderViewAsync(viewName: "Create", model, true);
                // On failure the rendered form HTML is returned as Value with success set to
                // false.
                return Json(new { success = false, Value = renderedView });
            }

            try
            {
                var cmd = mapper.Map<CreateUIItemTemplateCommand>(model);
                // The filter fields are copied explicitly after mapping, so these values are what
                // the API receives.
                cmd.DataFilter = model.Filters;
                cmd.DataFilterMapped = model.FiltersMapped;

                // Success here means only that no exception was thrown; the call's result is not
                // inspected.
                await this.apiContext.UIItemTemplates.CreateAsync(cmd);
                // Stores a new random Guid, so the "itemStyles" value differs after every
                // successful write.
                memoryCache.Set("itemStyles", Guid.NewGuid());
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                model.Filter = await GetFilterAsync(model.ObjectType);
                model.Filter.Expression = model.Filters;
                var renderedView = await this.RenderViewAsync(viewName: "Create", model, true);
                return Json(new { success = false, Value = renderedView });
            }
            return Json(new
            {
                success = true
            });
        }

        [AuthorizePolice(PermissionCode.FullAccessToSettings)]
        public async Task<ActionResult> Edit(Guid id)
        {
            // Loaded together with its UI view definitions.
            var model = await this.apiContext.UIItemTemplates.WithUIViewDefinitions().GetAsync(id);
            UIItemTemplateVM vm = UIItemTemplateVM.FromDto(model);
            vm.Filter = await GetFilterAsync(model.ObjectType);
            // Filters and the filter's Expression both start from the stored DataFilter, so the
            // posted field and the filter editor agree.
            vm.Filters = model.DataFilter;
            vm.Filter.Expression = model.DataFilter;
            return PartialView("Edit", vm);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToSettings)]
        public async Task<IActionResult> Edit(UIItemTemplateVM model)
        {

            if (!ModelState.IsValid)
            {
                model.Filter = await GetFilterAsync(model.ObjectType);
                model.Filter.Expression = model.Filters;
                var renderedView = await this.RenderViewAsync(viewName: "Edit", model, true);
                return Json(new { success = false, Value = renderedView });
            }

            try
            {
                var cmd = mapper.Map<UpdateUIItemTemplateCommand>(model);
                cmd.DataFilter = model.Filters;
                cmd.DataFilterMapped = model.FiltersMapped;
                // A null Id makes Value throw InvalidOperationException, which the catch below
                // turns into a form error.
                await this.apiContext.UIItemTemplates.UpdateAsync(cmd, model.Id.Value);
                memoryCache.Set("itemStyles", Guid.NewGuid());
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                model.Filter = await GetFilterAsync(model.ObjectType);
                model.Filter.Expression = model.Filters;
                var renderedView = await this.RenderViewAsync(viewName: "Edit", model, true);
                return Json(new { success = false, Value = renderedView });
            }
            return Json(new
            {
                success = true
            });
        }

        [AuthorizePolice(PermissionCode.FullAccessToSettings)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // delete selected item
            var httpresponse = await this.apiContext.UIItemTemplates.RemoveAsync(id);
            // The cache value is replaced before the status check, so it changes even when the API
            // reports a failure.
            memoryCache.Set("itemStyles", Guid.NewGuid());
            // Anything but 204 No Content answers 400 without notifying the client.
            if ((HttpStatusCode)httpresponse != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }
    }
}
