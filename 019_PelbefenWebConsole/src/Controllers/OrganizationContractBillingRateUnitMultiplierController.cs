/*
 * Maintains billing rate unit multipliers for organization contracts, each a Code with a numeric
 * Multiplier, through a Kendo grid and partial-view forms. GetAllForList fetches every record from
 * the API, maps it to view models and serves it to the grid. The Create and Edit POST actions
 * validate the model, build a command DTO and call the API. When the API returns a status other
 * than OK, ApplyModelErrors copies its errors into ModelState, and the JsonNotSucceed helpers
 * re-render the form. Otherwise JsonSucced reports success. Remove turns a 409 Conflict into error
 * notifications.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRateUnitMultiplier;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.WebSockets;
using System.Threading.Tasks;


namespace Pelbefen.Web.Console.Controllers
{
    public class OrganizationContractBillingRateUnitMultiplierController : BaseHorizonController
    {
        private IStringLocalizer<OrganizationContractBillingRateUnitMultiplierController> _localizer;
        private IHtmlLocalizer<SharedResource> _sharedLocalizer;
        private readonly TranslationService translationService;

        public OrganizationContractBillingRateUnitMultiplierController(ApiContext apiContext, IHtmlLocalizer<SharedResource> sharedLocalizer, NotificationService notificationService, IMapper mapper, TranslationService translationService, IStringLocalizer<OrganizationContractBillingRateUnitMultiplierController> localizer) : base(apiContext, notificationService, mapper)
        {
            _localizer = localizer;
            _sharedLocalizer = sharedLocalizer;
            this.translationService = translationService;
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> GetAllForList([DataSourceRequest] DataSourceRequest request)
        {

            // The whole list is fetched and ordered by Code in memory. ToDataSourceResult then
            // applies the grid's paging, filtering and any requested sort to that ordered list.
            var data = await this.apiContext.OrganizationContractBillingRateUnitMultiplier.GetAllForListAsync();
            var vmList = this.mapper.Map<List<OrganizationContractBillingRateUnitMultiplierVM>>(data);

            return Json(vmList.OrderBy(x => x.Code).ToDataSourceResult(request));
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContractBillingRateList)]
        public async Task<IActionResult> Create()
        {
            // The Id is generated here and later sent in the create command, so the console
            // chooses the new record's key. Multiplier starts at 1.
            var vm = new OrganizationContractBillingRateUnitMultiplierVM() { Id = Guid.NewGuid(), Multiplier = 1 };
            return PartialView("Create", vm);
        }
        [HttpPost]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContractBillingRateList)]
        public async Task<IActionResult> Create(OrganizationContractBillingRateUnitMultiplierVM model)
        {
            // Invalid input goes through the Create-specific helper, while API and exception
            // failures below use JsonNotSucceedPartial with the view name.
            if (!ModelState.IsValid)
            {
                var p = await JsonNotSucceedCreatePartial(model);
                return p;
            }
            try
            {
                var req = new DTO.Core.OrganizationContractBillingRateUnitMultiplier.Commands.CreateOrganizationContractBillingRateUnitMultiplierCommand()
                {
                    Id = model.Id,
                    Code = model.Code,
                    Multiplier = model.Multiplier
                }
                ;
                var result = await this.apiContext.OrganizationContractBillingRateUnitMultiplier.CreateAsync(req);

                // For a non-OK status, the error response is returned only if ApplyModelErrors
                // actually added errors. A non-OK result that yields no model errors falls through
                // to JsonSucced.
                if (result.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(result);

                    if (!ModelState.IsValid)
                    {
                        var p = await JsonNotSucceedPartial("Create", model);
                        return p;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the API call become a form-level error (empty key) in the
                // re-rendered Create view.
                ModelState.AddModelError("", ex.Message);
                var p = await JsonNotSucceedPartial("Create", model);
                return p;
            }
            return JsonSucced();
        }
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContractBillingRateList)]
        public async Task<IActionResult> Edit(Guid id)
        {
            // The stored record's three fields are copied into a fresh view model for the Edit
            // form.
            var reqResult = await this.apiContext.OrganizationContractBillingRateUnitMultiplier.GetAsync(id);

            var model = new OrganizationContractBillingRateUnitMultiplierVM()
            {
                Id = reqResult.Id,
                Code = reqResult.Code,
                Multiplier = reqResult.Multiplier
            };

            return PartialView("Edit", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContractBillingRateList)]
        public async Task<IActionResult> Edit(OrganizationContractBillingRateUnitMultiplierVM model)
        {
            if (!ModelState.IsValid)
            {
                var p = await JsonNotSucceedEditPartial(model);
                return p;
            }
            try
            {
                var req = new DTO.Core.OrganizationContractBillingRateUnitMultiplier.Commands.UpdateOrganizationContractBillingRateUnitMultiplierCommand()
                {
                    Id = model.Id,
                    Code = model.Code,
                    Multiplier = model.Multiplier
                };
                // The Id is sent both inside the update command and as a separate argument to
                // UpdateAsync.
                var result = await this.apiContext.OrganizationContractBillingRateUnitMultiplier.UpdateAsync(req, model.Id);
                if (result.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(result);
                    if (!ModelState.IsValid)
                    {
                        var p = await JsonNotSucceedPartial("Edit", model);
                        return p;
                    }
                    return JsonSucced();
                }

            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var p = await JsonNotSucceedPartial("Edit", model);
                return p;
            }
            return JsonSucced();
        }
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContractBillingRateList)]
        public async Task<IActionResult> Remove(Guid id)
        {

            // RemoveAsync yields a status value, and the error list is read from that same value
            // through GetErrorList.
            var apiReesponse = await this.apiContext.OrganizationContractBillingRateUnitMultiplier.RemoveAsync(id);

            // For 409 Conflict, each error text is pushed as an Error-level notification before
            // Conflict is returned. Any other status except 204 NoContent gives 400.
            if (apiReesponse == System.Net.HttpStatusCode.Conflict)
            {
                foreach (var err in apiReesponse.GetErrorList())
                {
                    await this.Notify(err, Web.ApiClient.Client.ResultMessageLevel.Error);
                }
                return Conflict();
            }
            if (apiReesponse != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }
    }
}
