/*
 * Backs the organization-type admin screens: a grid page, a JSON feed for the grid, modal create
 * and edit forms, and removal, each guarded by a permission attribute. All data goes through
 * OrganizationTypesClient, and AutoMapper converts between API DTOs or commands and the form view
 * models. Form posts answer with JSON, either {success = true} or {success = false, data = html},
 * where html is the partial re-rendered with the posted values and errors so the modal can replace
 * its content. Remove answers 204 or 400, and on failure it first pushes the API's first message
 * to the current user as a notification.
 */
using Pelbefen.Shared;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.OrganizationType;
using Pelbefen.Web.DTO.Core.OrganizationType.Commands;
using Pelbefen.Web.DTO.Core.OrganizationType.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    public class OrganizationTypesController : BaseHorizonController
    {
        /// <summary>
        /// Every API call in this controller goes through this client rather than through the
        /// ApiContext handed to the base class.
        /// </summary>
        private readonly OrganizationTypesClient client;

        public OrganizationTypesController(OrganizationTypesClient client, ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
            this.client = client;
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationTypeList)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // Page construction is left to the base GridResult, and the optional saved-view id is
            // passed through unchanged.
            return await GridResult(new OrganizationTypeGridVM(), viewDefinitionId);
        }

        [MarkedAsSecured]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {

            // The full list is loaded on every call, and ToDataSourceResult then pages, sorts and
            // filters it in memory according to the grid's request.
            List<OrganizationTypeDto> types = await client.GetAllAsync();
            
            var model = mapper.Map<List<OrganizationTypeVM>>(types);

            return Json(model.ToDataSourceResult(request));
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddOrganizationType)]
        public IActionResult Create()
        {
            // A fresh view model gives the create form empty fields.
            return PartialView("Create", new OrganizationTypeVM());
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddOrganizationType)]
        public async Task<ActionResult> Create(OrganizationTypeVM organizationType)
        {
            // Invalid input never reaches the API; the form is rendered back to a string so
            // validation messages show inside the open modal.
            if (!ModelState.IsValid)
            {
                var body = await this.RenderViewAsync("Create", organizationType, true);
                return Json(new { success = false, data = body });
            }
            try
            {
                await client.CreateAsync(mapper.Map<CreateOrganizationTypeCommand>(organizationType));
            }
            catch (Exception ex)
            {
                // Any exception from mapping or from the API becomes a model-level error (empty
                // key) in the re-rendered form instead of an error page.
                this.ModelState.AddModelError("", ex.Message);
                var body = await this.RenderViewAsync("Create", organizationType, true);
                return Json(new { success = false, data = body });
            }

            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditOrganizationType)]
        public async Task<ActionResult> Edit(Guid id)
        {
            OrganizationTypeVM model = null;
            var dbModel = await client.GetAsync(id);
            model = mapper.Map<OrganizationTypeVM>(dbModel);
            return PartialView("Edit", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditOrganizationType)]
        public async Task<IActionResult> Edit(OrganizationTypeVM organizationType)
        {
            if (!ModelState.IsValid)
            {
                var body = await this.RenderViewAsync("Edit", organizationType, true);
                return Json(new { success = false, data = body });
            }
            try
            {
                // The id is sent separately from the command, and it must carry a value because
                // .Value is read directly.
                await client.UpdateAsync(mapper.Map<UpdateOrganizationTypeCommand>(organizationType), organizationType.Id.Value);
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError("", ex.Message);
                var body = await this.RenderViewAsync("Edit", organizationType, true);
                return Json(new { success = false, data = body });
            }

            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveOrganizationType)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await client.RemoveAsync(id);
            // Only 204 NoContent counts as success; any other status reads the first message from
            // the response metadata.
            if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
            {
                // The notification is addressed by the current user's id string at Error level,
                // and the caller gets a bare 400.
                await NotifyUser(this.User.GetId().ToString(), response.Metadata.Messages[0].Message, ApiClient.Client.ResultMessageLevel.Error);
                return BadRequest();
            }
           
            return NoContent();
        }
    }
}
