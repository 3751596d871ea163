/*
 * Manages domain controller records: Kendo grid data, full-page create and edit forms, a
 * connection test and removal, all through apiContext.DomainControllers with AutoMapper. Form
 * posts reply with isValid true, or with isValid false and the re-rendered view HTML. Create and
 * Edit blank the posted SearchFilter before the model is mapped into an API command.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.DataSource.DomainController;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.DomainController;
using Pelbefen.Web.DTO.Settings.DomainController.Commands;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Controllers
{
    public class DomainControllersController : BaseHorizonController
    {
        public DomainControllersController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
        : base(apiContext, notifficationService, mapper)
        {

        }

        /// <summary>
        /// Returns the full DomainControllerVM rows; AllForList below serves a separate list
        /// projection.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewDomianControllersList)]
        [MarkedAsSecured("Secured by data access levels", PermissionCode.None)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var responseDto = await apiContext.DomainControllers.GetAllAsync();
            var domainControllerList = mapper.Map<List<DomainControllerVM>>(responseDto);

            // The Kendo request's paging, sorting and filtering are applied in memory to the
            // mapped list.
            var dataResult = await domainControllerList.ToDataSourceResultAsync(request);

            return Json(dataResult);
        }

        [MarkedAsNotSecured("This is not a sensitive data", SecurityRisk.Low)]
        public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
        {
            // This uses the API's dedicated list call and the lighter DomainControllerListVM.
            var responseDto = await apiContext.DomainControllers.GetAllForListAsync();
            var domainControllerList = mapper.Map<List<DomainControllerListVM>>(responseDto);

            var dataResult = await domainControllerList.ToDataSourceResultAsync(request);

            return Json(dataResult);
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddDomainController)]
        public IActionResult Create()
        {
            // Create renders a full view with an empty page model, unlike the partial views used
            // for document types.
            return View(new DomainControllerPageVM());
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddDomainController)]
        public async Task<IActionResult> Create(DomainControllerPageVM model)
        {
            // Any posted SearchFilter is replaced by an empty string. ModelState was filled during
            // binding, so this assignment does not change the validity check that follows.
            model.DomainController.SearchFilter = "";
            if (!ModelState.IsValid)
            {
                var viewHtml = await this.RenderViewAsync(nameof(Create), model, true);
                return Json(new
                {
                    isValid = false,
                    html = viewHtml
                });
            }
            try
            {
                var input = mapper.Map<CreateDomainControllerCommand>(model.DomainController);
                var response = await apiContext.DomainControllers.CreateAsync(input);
                // Errors returned by the API are copied into ModelState and sent back with the form.
                response.ApplyModelErrorsAsync(ModelState);
                // ModelState is checked again, after the API's errors have been merged in, so
                // errors reported by the server re-render the form just like local validation
                // errors.
                if (!ModelState.IsValid)
                {
                    var viewHtml = await this.RenderViewAsync(nameof(Create), model, true);
                    return Json(new
                    {
                        isValid = false,
                        html = viewHtml
                    });
                }
            }
            catch (Exception ex)
            {
                // Exceptions, such as API or mapping failures, are shown as a form-level error.
                ModelState.AddModelError("", ex.Message);
                var viewHtml = await this.RenderViewAsync(nameof(Create), model, true);
                return Json(new
                {
                    isValid = false,
                    html = viewHtml
                });
            }
            return Json(new
            {
                isValid = true
            });
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditDomianController)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var responseDto = await apiContext.DomainControllers.GetAsync(id);

            // The page model is built from the DTO through its mapper-taking constructor, with
            // IsEdit set so the view receives the edit flag.
            return View(new DomainControllerPageVM(responseDto, mapper)
            {
                IsEdit = true
            });
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditDomianController)]

        public async Task<IActionResult> Edit(DomainControllerPageVM model)
        {
            model.DomainController.SearchFilter = "";
            // IsEdit is set again on post, so a re-rendered form keeps the edit flag whatever was
            // posted.
            model.IsEdit = true;
            if (!ModelState.IsValid)
            {
                var viewHtml = await this.RenderViewAsync(nameof(Edit), model, true);
                return Json(new
                {
                    isValid = false,
                    html = viewHtml
                });
            }
            try
            {
                var input = mapper.Map<UpdateDomainControllerCommand>(model.DomainController);
                // Unlike Create, the update's response is not inspected; only a thrown exception
                // yields isValid false.
                await apiContext.DomainControllers.UpdateAsync(input, model.DomainController.Id);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var viewHtml = await this.RenderViewAsync(nameof(Edit), model, true);
                return Json(new
                {
                    isValid = false,
                    html = viewHtml
                });
            }
            return Json(new
            {
                isValid = true
            });
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Test(DomainControllerVM model)
        {
            // The permission check is done here instead of by attribute. Either the add or the
            // edit permission is enough; for example, a user with only edit rights may test. A
            // user with neither gets 401.
            if (
                !User.HasPermission(PermissionCode.PossibilityToAddDomainController) &&
                !User.HasPermission(PermissionCode.PossibilityToEditDomianController)
            ) return Unauthorized();

            try
            {
                var input = mapper.Map<TestDomainControllerCommand>(model);
                var response = await apiContext.DomainControllers.TestAsync(input);

                // The API's metadata messages are formatted before branching, and they are sent
                // back only when the test fails.
                var messsagesString = response.Metadata.GetMessagesFormatted();
                if (response.IsSuccess)
                {
                    return JsonSucced();
                }
                else
                {
                    return JsonNotSucced(messsagesString);
                }
            }
            catch (Exception ex)
            {
                // Exceptions produce the same failure response as a failed test, carrying the
                // exception message.
                return JsonNotSucced(ex.Message);
            }
        }


        [AuthorizePolice(PermissionCode.PossibilityToRemoveDomainController)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // Only 204 No Content counts as success; any other status becomes a 400 with no body.
            var result = await apiContext.DomainControllers.RemoveAsync(id);
            if (result != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }
    }
}
