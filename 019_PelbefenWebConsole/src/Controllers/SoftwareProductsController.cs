/*
 * Backs the console's software product list and dialogs: a full list for Kendo grids, a value
 * mapper that turns chosen ids back into products, and create, edit and remove actions. Every
 * action talks to apiContext.SoftwareProductClient; list results are wrapped in SoftwareProductVM
 * through its constructor, while Edit uses AutoMapper. Only the product name reaches the API,
 * taken from SoftName. Failures re-render the partial through the base controller's JsonNotSucceed
 * helpers, with ModelState filled from the API response or from the exception.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.AssetManagement.Licenses;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Commands;
using System;
using System.Net;
using System.Threading.Tasks;
using Pelbefen.Web.Console.Helpers;

namespace Pelbefen.Web.Console.Controllers
{
    public class SoftwareProductsController : BaseHorizonController
    {
        public SoftwareProductsController(ApiContext apiContext, NotificationService notificationService, IMapper mapper)
             : base(apiContext, notificationService, mapper)
        {
        }

        /// <summary>
        /// Fetches every product without passing the grid request, so ToDataSourceResult does all
        /// sorting, filtering and paging in memory.
        /// </summary>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            //Get filtered list
            var data = await apiContext.SoftwareProductClient.GetAllAsync();

            var dataList = data.Select(x => new SoftwareProductVM(x)).ToList();

            return Json(dataList.ToDataSourceResult(request));
        }

        /// <summary>
        /// Resolves an array of product ids to their view models in a single filtered API call.
        /// </summary>
        public async Task<IActionResult> ValueMapper(Guid[] values)
        {
            //Check if values is null or empty, if yes return Json []
            if (values == null || !values.Any())
            {
                // No API call is made for a missing or empty array.
                return Json(new List<object>());
            }

            // Builds an "Id equals any of" filter, e.g. two GUIDs give a filter matching either
            // id, and turns it into the URL form sent as the filter query parameter.
            var filterUrl = KendoFilterFactory.ToUrl(KendoFilterFactory.EqualToAnyOfValues(nameof(SoftwareProductVM.Id), values));
            
            var data = await apiContext.SoftwareProductClient.GetAllAsync(
                Request,
                new Dictionary<string, string>()
                {
                    ["filter"] = filterUrl
                });
            // Only Content is mapped, in the order the API returns it rather than the order of
            // values.
            return Json(data.Content.Select(x => new SoftwareProductVM(x)));
        }

        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddProduct)]
        public IActionResult Create()
        {
            return PartialView(new SoftwareProductVM());
        }

        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddProduct)]
        public async Task<ActionResult> Create(SoftwareProductVM model)
        {
            // Stays null unless the API reports Created; it is then returned with the success
            // flag.
            Guid? newSoftwareId = null;

            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }

            try // Use try-catch to catch all exceptions (still handled by the ExceptionHandler)
            {
                // Only SoftName is sent, as the command's Name.
                var dto = new CreateSoftwareProductCommand()
                {
                    Name = model.SoftName,
                };
                var response = await apiContext.SoftwareProductClient.CreateAsync(dto);

                // Any status other than 201 re-renders the partial, even if ApplyModelErrors adds
                // no error.
                if(response.StatusCode != HttpStatusCode.Created)
                {
                    ApplyModelErrors(response);
                    return await JsonNotSucceedCreatePartial(model);
                }
                // The null-forgiving operator assumes a Created response carries content; a null
                // Content would throw here and be caught below as a model error.
                newSoftwareId = response.Content!.Id;

            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }

            return Json(new { success = true, newSoftwareId });
        }

        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddProduct)]
        public async Task<ActionResult> Edit(Guid id)
        {

            var model = await apiContext.SoftwareProductClient.GetAsync(id);
            // Unlike All, this maps the DTO with AutoMapper rather than the SoftwareProductVM
            // constructor.
            return PartialView(mapper.Map<SoftwareProductVM>(model));
        }

        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddProduct)]
        public async Task<IActionResult> Edit(SoftwareProductVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                var dto = new UpdateSoftwareProductCommand()
                {
                    Name = model.SoftName,
                };
                // model.Id.Value throws for a missing Id, which the catch turns into a model
                // error.
                var response = await apiContext.SoftwareProductClient.UpdateAsync(dto, model.Id.Value);
                // Update expects 200 OK; any other status is passed to ApplyModelErrors and the
                // partial is re-rendered.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    ApplyModelErrors(response);
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            return Json(new { success = true });
        }

        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddProduct)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await apiContext.SoftwareProductClient.RemoveAsync(id);
            // Only 204 NoContent is success; any other status becomes a 400 with no body.
            if (response != HttpStatusCode.NoContent)
                return BadRequest();

            return NoContent();
        }
    }
}
