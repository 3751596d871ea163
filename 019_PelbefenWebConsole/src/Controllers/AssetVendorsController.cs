/*
 * Serves asset vendor configuration through apiContext.AssetVendorClient. It covers grid and plain
 * JSON lists of vendors and of one vendor's models, create and edit partial forms, removal, and
 * the vendors grid view. AutoMapper converts between view models and API commands. Form posts
 * first check binding validation, then send the command, then check ModelState again after the API
 * result's errors are applied. A failure returns the partial form through
 * JsonNotSucceedCreatePartial or JsonNotSucceedEditPartial, and a success returns JSON with
 * success true. After a create, the new vendor is read back so the caller gets its id and name.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Reports;
using Pelbefen.Web.Console.Services;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class AssetVendorsController : BaseHorizonController
    {
        
        public AssetVendorsController(ApiContext apiContext, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
        }

        #region SearchModel
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // Loads every vendor, then ToDataSourceResult pages, sorts and filters the mapped list
            // in memory for the Kendo grid.
            var data = await apiContext.AssetVendorClient.GetAllAsync();
            var vmList = mapper.Map<List<AssetVendorVM>>(data);
            
            return Json(vmList.ToDataSourceResult(request));
        }

        public async Task<JsonResult> GetAll()
        {
            // Same data as All, but returned whole as plain JSON with no grid request applied.
            var data = await apiContext.AssetVendorClient.GetAllAsync();

            var vmList = mapper.Map<List<AssetVendorVM>>(data);
            
            return Json(vmList);
        }

        public async Task<JsonResult> AllForVendor([DataSourceRequest] DataSourceRequest request, string vendorName)
        {
            // Models are looked up by vendor name, not by id. The grid request is then applied to
            // the mapped list.
            var data = await this.apiContext.AssetVendorClient.GetAllModelsForVendor(vendorName);
            var vmList = mapper.Map<List<AssetVendorModelVM>>(data);

            return Json(vmList.ToDataSourceResult(request));
        }

        public async Task<JsonResult> GetAllForVendor(string vendorName)
        {
            // Unpaged variant of AllForVendor that returns every model of the named vendor as
            // plain JSON.
            var data = await this.apiContext.AssetVendorClient.GetAllModelsForVendor(vendorName);
            var vmList = mapper.Map<List<AssetVendorModelVM>>(data);

            return Json(vmList);
        }
		#endregion

		#region CRUD
		[AuthorizePolice(PermissionCode.FullAccessToAssetConfiguration)]
        public IActionResult Create()
        {
            // An empty view model yields a blank create form.
            return PartialView(new AssetVendorVM());
        }

        [AuthorizePolice(PermissionCode.FullAccessToAssetConfiguration)]
        [HttpPost]
        public async Task<ActionResult> Create(AssetVendorVM model)
        {
            if (!ModelState.IsValid)
            {
                return await this.JsonNotSucceedCreatePartial(model);
            }
            try
            {
                var createCommand = mapper.Map<Pelbefen.Web.DTO.CMDB.AssetVendor.Commands.CreateAssetVendorCommand>(model);

                var result = await apiContext.AssetVendorClient.CreateAsync(createCommand);

                // The API result's errors are written into ModelState here, which is why validity
                // is tested again right after.
                result.ApplyModelErrors(this.ModelState);
                if (!ModelState.IsValid)
                {
                    return await this.JsonNotSucceedCreatePartial(model);
                }

                // Get the created entity to retrieve its name
                var createdVendor = await apiContext.AssetVendorClient.GetAsync(result.Content.Id);

                // Return both Id and Name
                return Json(new { success = true, id = createdVendor.Id, name = createdVendor.Name });
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError("", ex.Message);
                // Any exception, including one from the follow-up GetAsync, appears as a
                // form-level error on the re-rendered create form.
                return await this.JsonNotSucceedCreatePartial(model);
            }
        }

        [AuthorizePolice(PermissionCode.FullAccessToAssetConfiguration)]
        public async Task<ActionResult> Edit(Guid id)
        {
            // The vendor is fetched through WithModels() before GetAsync and mapped directly into
            // the edit form.
            var dto = await apiContext.AssetVendorClient.WithModels().GetAsync(id);
            return PartialView(mapper.Map<AssetVendorVM>(dto));
        }

        [AuthorizePolice(PermissionCode.FullAccessToAssetConfiguration)]
        [HttpPost]
        public async Task<IActionResult> Edit(AssetVendorVM model)
        {
            if (!ModelState.IsValid)
            {
                return await this.JsonNotSucceedEditPartial(model);
            }
            try
            {
                var editComand = this.mapper.Map<Pelbefen.Web.DTO.CMDB.AssetVendor.Commands.UpdateAssetVendorCommand>(model);
                // If the posted form has no Id, model.Id.Value throws, and the catch below turns
                // that into an error on the edit form.
                var result = await apiContext.AssetVendorClient.UpdateAsync(editComand, model.Id.Value);

                result.ApplyModelErrors(this.ModelState);
                if (!ModelState.IsValid)
                {
                    return await this.JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError("", ex.Message);
                return await this.JsonNotSucceedEditPartial(model);
            }

            // Unlike Create, a successful edit returns only the success flag.
            return Json(new { success = true });
        }
        #endregion


        [AuthorizePolice(PermissionCode.FullAccessToAssetConfiguration)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var result = await apiContext.AssetVendorClient.RemoveAsync(id);
            // Only 204 NoContent counts as a successful removal. Every other status is answered
            // with 400.
            if ((HttpStatusCode)result != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        public async Task<IActionResult> GetVendorsView()
        {
            var model = new AssetVendorGridVM();

            // InitializedGridReport prepares the grid model before the VendorsView partial renders
            // it.
            await InitializedGridReport(model);

            return PartialView("../Configurations/VendorsView", model);
        }
    }
}
