/*
 * Serves the asset state configuration screens, all backed by apiContext.AssetStates: Kendo grid
 * data, create and edit partial forms, and removal. AutoMapper converts view models to and from
 * API DTOs and commands. Form posts answer with JSON. Success returns a flag, while validation or
 * API errors return the form re-rendered with the ModelState messages. For the GET forms, Name is
 * a translation holder built from the languages that translationService reports as available to
 * the user.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AssetState;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class AssetStatesController : BaseHorizonController
    {
        /// <summary>
        /// Supplies the localization settings used to build an empty translation holder for Name.
        /// </summary>
        private readonly TranslationService translationService;

        public AssetStatesController(ApiContext apiContext,NotificationService notifficationService, IMapper mapper, TranslationService translationService) : base(apiContext, notifficationService, mapper)
        {
            this.translationService = translationService; ;
        }

        #region SearchModel
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, bool includeDisabled = false)
        {
            // includeDisabled defaults to false. The whole list is fetched and mapped, then
            // ToDataSourceResult applies the grid's paging, sorting and filtering in memory.
            var data = await apiContext.AssetStates.GetAllAsync(includeDisabled);
            var vmList = mapper.Map<List<AssetStateVM>>(data);
            
            return Json(vmList.ToDataSourceResult(request));
		}

        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<List<AssetStateVM>> GetAll()
        {
            // Passes no includeDisabled argument and returns the mapped list unpaged, for callers
            // that need every state rather than one grid page.
            var data = await apiContext.AssetStates.GetAllAsync();
            var vmList = mapper.Map<List<AssetStateVM>>(data);
            
            return vmList;
        }
		#endregion

		#region CRUD
		[AuthorizePolice(PermissionCode.FullAccessToAssetConfiguration)]
        public async Task<IActionResult> Create()
        {
            var localizationSettings = await this.translationService.GetLocalizationSettings();

            var model = new AssetStateVM();
            // Name starts with one slot per language the user may edit, so the form can render an
            // input for each.
            model.Name = new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
            
            return PartialView(model);
        }

        [AuthorizePolice(PermissionCode.FullAccessToAssetConfiguration)]
        [HttpPost]
        public async Task<IActionResult> Create(AssetStateVM model)
        {
            if (!ModelState.IsValid)
            {
                return await this.JsonNotSucceedCreatePartial(model);
            }
            try
            {
                var createCommand = mapper.Map<Pelbefen.Web.DTO.CMDB.AssetState.Commands.CreateAssetStateCommand>(model);
                var result = await apiContext.AssetStates.CreateAsync(createCommand);
                // ModelState is tested a second time because ApplyModelErrors runs on the API
                // result. If it left errors, the form is sent back instead of success.
                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    return await this.JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError("", ex.Message);
                // The exception becomes a form-level error under an empty key, and the Create view
                // is rendered to HTML so the client can swap it into the dialog.
                var html = await this.RenderViewAsync<AssetStateVM>("Create", model, true);
                return Json(new { success = false, html });
            }

            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.FullAccessToAssetConfiguration)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var localizationSettings = await this.translationService.GetLocalizationSettings();
            var dto = await apiContext.AssetStates.GetAsync(id);
            var model = mapper.Map<AssetStateVM>(dto);
            // The mapped Name is kept when the stored state has one. Only a null Name gets an
            // empty holder.
            model.Name ??= new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
            return PartialView(model);
        }

        [AuthorizePolice(PermissionCode.FullAccessToAssetConfiguration)]
        [HttpPost]
        public async Task<IActionResult> Edit(AssetStateVM model)
        {
            if (!ModelState.IsValid)
            {
                return await this.JsonNotSucceedEditPartial(model);
            }
            try
            {
                var editComand = mapper.Map<Pelbefen.Web.DTO.CMDB.AssetState.Commands.UpdateAssetStateCommand>(model);
                // model.Id.Value throws if the posted form had no Id. Because this is inside the
                // try, that surfaces as an error on the edit form.
                var result = await apiContext.AssetStates.UpdateAsync(editComand, model.Id.Value);

                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    return await this.JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await this.JsonNotSucceedEditPartial(model);
            }

            return JsonSucced();
        }

        #endregion

        [MarkedAsNotSecured("This action is not secured.")]
        public IActionResult GetAssetStatesListView()
        {
            return PartialView("../Partial/CMDBConfiguration/AssetStateWideBlocksListView");
        }

        [AuthorizePolice(PermissionCode.FullAccessToAssetConfiguration)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var result = await apiContext.AssetStates.RemoveAsync(id);
            // Only 204 NoContent counts as removed. Any other status, such as 404, is answered
            // with a bodiless 400.
            if ((HttpStatusCode)result != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }
    }
}
