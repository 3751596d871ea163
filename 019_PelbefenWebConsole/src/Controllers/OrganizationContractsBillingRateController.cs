/*
 * Lets console users list, create, edit, assign and detach organization contract billing rates,
 * and builds a settlement billing report from a chosen billing kind, period and date. Each read or
 * write goes through the shared apiContext.OrganizationContractsBillingRate client. Scoping calls
 * such as ForOrganization, ForOrganizations and ForReportRequest are made on that client just
 * before the fetch they are meant to narrow, so that order must be kept. The POST handlers first
 * check whether another rate with the same BillingKind exists and record a ModelState error if so.
 * They then send a command and turn API errors or exceptions into a re-rendered partial, or return
 * JsonSucced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRate;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.OrganizationContractBillingRate.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Extends BaseHorizonController, which supplies apiContext, mapper and the JSON/partial
    /// helpers used below; the constructor hands it the API context, notification service and
    /// mapper.
    /// </summary>
    public class OrganizationContractsBillingRateController : BaseHorizonController
    {
        /// <summary>
        /// Looks up the duplicate-billing-kind messages that are added to ModelState in the POST
        /// handlers.
        /// </summary>
        private IStringLocalizer<OrganizationContractsBillingRateController> _localizer;
        /// <summary>
        /// Injected and stored but not read anywhere in this controller.
        /// </summary>
        private IHtmlLocalizer<SharedResource> _sharedLocalizer;
        /// <summary>
        /// Injected and stored but not read anywhere in this controller.
        /// </summary>
        private TranslationService translationService;

        public OrganizationContractsBillingRateController(ApiContext apiContext
            , IHtmlLocalizer<SharedResource> sharedLocalizer
            , NotificationService notificationService
            , IMapper mapper
            , TranslationService translationService
            , IStringLocalizer<OrganizationContractsBillingRateController> localizer) : base(apiContext, notificationService, mapper)
        {
            _localizer = localizer;
            _sharedLocalizer = sharedLocalizer;
            this.translationService = translationService;
        }

        /// <summary>
        /// Grid data source for the rates; when no organizationId is given, no organization scope
        /// is set before the fetch.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContractBillingRateList)]
        public async Task<IActionResult> AllForGrid([DataSourceRequest] DataSourceRequest request, Guid? organizationId = null)
        {
            // Turns the incoming grid request (paging, sorting, filters) into query parameters
            // that are forwarded to the API.
            var queryParams = Request.GetDataSourceRequestAsQueryParams();
            // The scope must be set on the shared client before GetAllForGrid, because the later
            // fetch is the one it narrows.
            if(organizationId is not null)
                apiContext.OrganizationContractsBillingRate.ForOrganization((Guid)organizationId);

            // Each DTO from the API is wrapped in a grid view model, and the result is passed to
            // ToDataSourceResult for the grid.
            var result = (await apiContext.OrganizationContractsBillingRate.GetAllForGrid(Request, queryParams)).ToDataSourceResult(dto => new OrganizationContractBillingRateGridInlineVM(dto));
            return Json(result);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContractBillingRateList)]
        public async Task<List<OrganizationContractBillingRateDto>> GetAllContractsBillingRateAvailableToOrganizations(List<Guid> organizationIds)
        {
            // An empty list skips scoping, so the fetch below then runs with no organization
            // filter set here.
            if (organizationIds.Count > 0)
                apiContext.OrganizationContractsBillingRate.ForOrganizations(organizationIds);

            var result = await apiContext.OrganizationContractsBillingRate.GetAllContractsBillingRateAvailableToOrganizations();
            return result;
        }

        /// <summary>
        /// The attribute declares no permission, so the same check is done inside the method and
        /// the caller gets Forbid without the preview permission.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public IActionResult SelectContractsBillingRate(List<Guid> organizationIds, string gridNameToRefresh)
        {
            if (!User.HasPermission(PermissionCode.AccessToPreviewOrganizationContractBillingRateList) && !User.HasPermission(PermissionCode.AccessToPreviewOrganizationContractBillingRateList))
                return Forbid();

            // Only the target organizations and the grid to refresh afterwards are passed to the
            // assign dialog; the rate is picked in the form.
            var model = new SelectContractBillingRateVM();
            model.OrganizationIds = organizationIds;
            model.GridNameToRefresh = gridNameToRefresh;
            return PartialView("AssignExistsContractBillingRate", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContractBillingRateList)]
        public async Task<IActionResult> SelectContractsBillingRate(SelectContractBillingRateVM model)
        {
            // Stays null when no rate was chosen, and the duplicate check is then skipped.
            OrganizationContractBillingRateDto? cntractsBillingRatee = null;
            var allContractsBillingRate = new List<OrganizationContractBillingRateGridInlineDto>();
            if (model.OrganizationContractBillingRateId is not null)
            {
                // The chosen rate is loaded so its BillingKind can be compared with each
                // organization's existing rates.
                cntractsBillingRatee = await apiContext.OrganizationContractsBillingRate.GetAsync((Guid)model.OrganizationContractBillingRateId!);
                // For each organization, the client is re-scoped and that organization's rates are
                // fetched. Example: assigning a rate of kind K to organizations A and B, where B
                // already has a different rate of kind K, adds the error once for B.
                foreach (var orgId in model.OrganizationIds)
                {
                    apiContext.OrganizationContractsBillingRate.ForOrganization(orgId);
                    allContractsBillingRate = (await apiContext.OrganizationContractsBillingRate.GetAllForGrid(Request, Request.GetDataSourceRequestAsQueryParams())).Content;
                    // Excluding the chosen rate's own id lets an organization that already has
                    // this exact rate pass the check.
                    if (allContractsBillingRate.Any(x => x.BillingKind == cntractsBillingRatee.BillingKind && x.Id != model.OrganizationContractBillingRateId))
                        ModelState.AddModelError("OrganizationContractBillingRateId", _localizer["For one of the selected organizations, a billing rate with this billing kind already exists."].Value);
                }
            }
            

            // Any duplicate found above, or a binding or validation failure, stops the request
            // before the assign command is sent.
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("AssignExistsContractBillingRate", model);
            }

            // If OrganizationContractBillingRateId is still null here, the nullable cast throws
            // and the catch below turns it into a form-level error.
            try
            {
                var command = new AssignContractBillingRateCommand()
                {
                    OrganizationIds = model.OrganizationIds,
                    OrganizationContractBillingRateId = (Guid)model.OrganizationContractBillingRateId!
                };

                var result = await apiContext.OrganizationContractsBillingRate.AssignContractBillingRate(command);
                // A non-OK response is copied into ModelState. If that adds no errors, the method
                // still falls through to JsonSucced.
                if (result.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(result);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedPartial("AssignExistsContractBillingRate", model);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message becomes a model-level error, so the user sees it in the
                // re-rendered dialog.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial("AssignExistsContractBillingRate", model);
            }
            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContractBillingRateList)]
        public async Task<IActionResult> Create(List<Guid> organizationIds, string gridNameToRefresh)
        {
            // A new Guid is created for the rate when the form opens, and the create command later
            // sends it as the rate's Id.
            var model = new OrganizationContractBillingRateVM()
            {
                OrganizationIds = organizationIds,
                GridNameToRefresh = gridNameToRefresh,
                ContractBillingRate = new ContractBillingRateVM()
                {
                    Id = Guid.NewGuid()
                }
            };
            return PartialView("Create", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContractBillingRateList)]
        public async Task<IActionResult> Create(OrganizationContractBillingRateVM model)
        {
            var allContractsBillingRate = new List<OrganizationContractBillingRateGridInlineDto>();
            // Only the first organization in the list is scoped and checked for an existing rate
            // of the same BillingKind.
            if (model.OrganizationIds.Any())
            {
                apiContext.OrganizationContractsBillingRate.ForOrganization(model.OrganizationIds.FirstOrDefault());
                allContractsBillingRate = (await apiContext.OrganizationContractsBillingRate.GetAllForGrid(Request, Request.GetDataSourceRequestAsQueryParams())).Content;
                // The error is keyed to ContractBillingRate.BillingKind so it shows next to that
                // field in the form.
                if (allContractsBillingRate.Any(x => x.BillingKind == model.ContractBillingRate.BillingKind && x.Id != model.OrganizationContractBillingRateId))
                    ModelState.AddModelError("ContractBillingRate.BillingKind", _localizer["A billing rate with this billing kind already exists for the selected organization."]);
            }

            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                // One command carries all target organization ids with the rate fields, so a
                // single API call both creates the rate and links it to them.
                var command = new CreateOrganizationContractBillingRateCommand()
                {
                    OrganizationIds = model.OrganizationIds,
                    Id = model.ContractBillingRate.Id,
                    Name = model.ContractBillingRate.Name,
                    BillingKind = model.ContractBillingRate.BillingKind,
                    BillingPeriod = model.ContractBillingRate.BillingPeriod,
                    SubscriptionAmount = model.ContractBillingRate.SubscriptionAmount,
                    HourlyAmount = model.ContractBillingRate.HourlyAmount,
                    HourlyAmountOvertime = model.ContractBillingRate.HourlyAmountOvertime,
                    HoursLimit = model.ContractBillingRate.HoursLimit,
                    SubscriptionHoursLimit = model.ContractBillingRate.SubscriptionHoursLimit,
                    UnitDurationInMinutes = model.ContractBillingRate.UnitDurationInMinutes,
                    HourlyBillingRounding = model.ContractBillingRate.HourlyBillingRounding
                }; 

                var result = await apiContext.OrganizationContractsBillingRate.CreateOrganizationContractBillingRate(command);
                // Same handling as the assign flow: API errors go into ModelState, and a non-OK
                // result that adds none still returns success.
                if (result.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(result);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedPartial("Create", model);
                    }
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial("Create", model);
            }
            return JsonSucced();

        }

        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContractBillingRateList)]
        public async Task<IActionResult> Edit(Guid id, Guid organizationId)
        {
            // OrganizationId is kept in the form so the POST can re-scope the duplicate check to
            // this organization.
            var model = new OrganizationContractBillingRateVM()
            {
                OrganizationId = organizationId,
                OrganizationContractBillingRateId = id,
                ContractBillingRate = mapper.Map<ContractBillingRateVM>(await apiContext.OrganizationContractsBillingRate.GetAsync(id))
            };
            return PartialView("Edit", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContractBillingRateList)]
        public async Task<IActionResult> Edit(OrganizationContractBillingRateVM model)
        {
            var allContractsBillingRate = new List<OrganizationContractBillingRateGridInlineDto>();
            // The duplicate check runs only when an organization id was posted back. Without it,
            // the update is sent unchecked.
            if (model.OrganizationId.HasValue)
            {
                apiContext.OrganizationContractsBillingRate.ForOrganization(model.OrganizationId.Value);
                allContractsBillingRate = (await apiContext.OrganizationContractsBillingRate.GetAllForGrid(Request, Request.GetDataSourceRequestAsQueryParams())).Content;
                // Skipping the rate's own id means saving it with an unchanged BillingKind does
                // not conflict with itself.
                if (allContractsBillingRate.Any(x => x.BillingKind == model.ContractBillingRate.BillingKind && x.Id != model.OrganizationContractBillingRateId))
                    ModelState.AddModelError("ContractBillingRate.BillingKind", _localizer["A billing rate with this billing kind already exists for the selected organization."]);
            }

            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                // The update command carries only rate fields and no organization ids, so the
                // change applies to the rate itself.
                var command = new UpdateOrganizationContractBillingRateCommand()
                {
                    Id = model.ContractBillingRate.Id,
                    Name = model.ContractBillingRate.Name,
                    BillingKind = model.ContractBillingRate.BillingKind,
                    BillingPeriod = model.ContractBillingRate.BillingPeriod,
                    SubscriptionAmount = model.ContractBillingRate.SubscriptionAmount,
                    HourlyAmount = model.ContractBillingRate.HourlyAmount,
                    HourlyAmountOvertime = model.ContractBillingRate.HourlyAmountOvertime,
                    HoursLimit = model.ContractBillingRate.HoursLimit,
                    SubscriptionHoursLimit = model.ContractBillingRate.SubscriptionHoursLimit,
                    UnitDurationInMinutes = model.ContractBillingRate.UnitDurationInMinutes,
                    HourlyBillingRounding = model.ContractBillingRate.HourlyBillingRounding
                };

                var result = await apiContext.OrganizationContractsBillingRate.UpdateOrganizationContractBillingRate(command);
                if (result.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(result);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedPartial("Edit", model);
                    }
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial("Edit", model);
            }
            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContractBillingRateList)]
        public async Task<IActionResult> DetachContractBillingRate(Guid id, Guid organizationId)
        {
            // Removes the link between one rate and one organization, identified by the two ids.
            var command = new DetachOrganizationContractBillingRateCommand()
            { 
                Id = id,
                OrganizationId = organizationId
            };
            // The API response is not inspected: once the call returns, success is reported; only
            // a thrown exception changes the outcome.
            await apiContext.OrganizationContractsBillingRate.DetachContractBillingRate(command);
            return JsonSucced();
        }

        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public IActionResult SpecifyParametersForSettlementStatement()
        {
            // Checked inside the method because the attribute declares no permission.
            if (!User.HasPermission(PermissionCode.AccessToPreviewOrganizationContractBillingRateList) && !User.HasPermission(PermissionCode.AccessToPreviewOrganizationContractBillingRateList))
                return Forbid();

            // Defaults to the current year, month and its quarter, e.g. month 8 gives (8 - 1) / 3
            // + 1 = 3, and month 1 gives quarter 1.
            var model = new SpecifyParametersForSettlementStatementVM()
            {
                Year = DateTime.Now.Year,
                Month = DateTime.Now.Month,
                Quarter = (DateTime.Now.Month - 1) / 3 + 1
            };
            return PartialView("SpecifyParametersForSettlementStatement", model);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<IActionResult> SpecifyParametersForSettlementStatement(SpecifyParametersForSettlementStatementVM model)
        {
            if (!User.HasPermission(PermissionCode.AccessToPreviewOrganizationContractBillingRateList) && !User.HasPermission(PermissionCode.AccessToPreviewOrganizationContractBillingRateList))
                return Forbid();

            // On invalid input, the parameter partial is rendered to a string and returned in JSON
            // so the client can swap it into the dialog.
            if (!ModelState.IsValid)
            {
                var partialHtml = await this.RenderViewAsync("SpecifyParametersForSettlementStatement", model, partial : true);
                return Json(new { success = false, html = partialHtml});
            }
            // On success, the chosen parameters are echoed back for the client to pass into the
            // report actions.
            return Json(new { success = true, billingKind = model.BillingKind, billingPeriod = model.BillingPeriod, year = model.Year, quarter = model.Quarter, month = model.Month });
        }

        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<IActionResult> OrganizationsBillingReport(int billingKind, int billingPeriod, int year, int quarter, int month)
        {
            if (!User.HasPermission(PermissionCode.AccessToPreviewOrganizationContractBillingRateList) && !User.HasPermission(PermissionCode.AccessToPreviewOrganizationContractBillingRateList))
                return Forbid();

            // The report grid view model gets the same five parameters so its data requests can
            // carry them to AllForDataReport.
            var model = new SpecifyParametersForSettlementStatementVM()
            {
                BillingKind = billingKind,
                BillingPeriod = billingPeriod,
                Year = year,
                Quarter = quarter,
                Month = month,
                OrganizationsBillingReportGrid = new OrganizationsBillingReportGridVM(billingKind, billingPeriod, year, quarter, month)
            };

            return PartialView("OrganizationsBillingReport", model);
        }


        [HttpPost]
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<IActionResult> OrganizationsBillingReport(SpecifyParametersForSettlementStatementVM model)
        {
            if (!User.HasPermission(PermissionCode.AccessToPreviewOrganizationContractBillingRateList) && !User.HasPermission(PermissionCode.AccessToPreviewOrganizationContractBillingRateList))
                return Forbid();

            // Echoes the posted parameters without checking ModelState, unlike the
            // settlement-parameter POST above.
            return Json(new { success = true, billingKind = model.BillingKind, billingPeriod = model.BillingPeriod, year = model.Year, quarter = model.Quarter, month = model.Month });
        }

        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<IActionResult> AllForDataReport([DataSourceRequest] DataSourceRequest request, int billingKind, int billingPeriod, int year, int quarter, int month)
        {
            if (!User.HasPermission(PermissionCode.AccessToPreviewOrganizationContractBillingRateList) && !User.HasPermission(PermissionCode.AccessToPreviewOrganizationContractBillingRateList))
                return Forbid();

            var queryParams = Request.GetDataSourceRequestAsQueryParams();
            // Report parameters are set on the shared client before GetAllForDataReport, the fetch
            // they are meant to scope.
            apiContext.OrganizationContractsBillingRate.ForReportRequest(billingKind, billingPeriod, year, quarter, month);
            var result = await apiContext.OrganizationContractsBillingRate.GetAllForDataReport(Request, queryParams);

            // Each API row is wrapped in a grid row with a new random Id and no ParentId, so row
            // ids change on every request.
            var billingResult = new List<OrganizationBillingResultGridInlineVM>();
            result.Content.ForEach(obr =>
            {
                billingResult.Add(new OrganizationBillingResultGridInlineVM(obr)
                {
                    Id = Guid.NewGuid(),
                    ParentId = null,
                });
            });
            // Only Data is filled in the result; the grid's paging and filter values were passed
            // to the API as queryParams and are not applied again here.
            return Json(new DataSourceResult{ Data = billingResult});
        }
    }
}
