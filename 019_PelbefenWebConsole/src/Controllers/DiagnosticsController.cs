/*
 * Serves the diagnostics settings area: a landing page, a grid page for queued HTTP request
 * actions, and JSON feeds for the rule-action and HTTP-request queue grids. Actions marked
 * MarkedAsSecured with PermissionCode.None guard themselves, returning 403 through Forbid unless
 * the user holds at least one diagnostics permission. Grid data is fetched through apiContext and
 * converted by ToDataSourceResult into row view models.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings.Diagnostics;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.Diagnostics.Queries;
using static Pelbefen.Shared.PermissionCode;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    public class DiagnosticsController : BaseHorizonController
    {
        private readonly TranslationService _translationService;
        /// <summary>
        /// The shared localizer feeds the HTTP request grid model, while the controller-scoped
        /// _localizer feeds the landing page model.
        /// </summary>
        private readonly IStringLocalizer<Models.SharedResource> _sharedLocalizer;
        private readonly IStringLocalizer<DiagnosticsController> _localizer;

        public DiagnosticsController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper,
            TranslationService translationService, IStringLocalizer<DiagnosticsController> localizer, IStringLocalizer<Models.SharedResource> sharedLocalizer)
            : base(apiContext, notifficationService, mapper)
        {
            _translationService = translationService;
            _localizer = localizer;
            _sharedLocalizer = sharedLocalizer;
        }

        [MarkedAsSecured("This action is secured internally.", Shared.PermissionCode.None)]
        public IActionResult Index()
        {
            // The permission check must run before any model is built, because the attribute above
            // grants no protection by itself.
            if (!User.HasAnyDiagnosticsPermission())
                return Forbid();

            // The view model receives both the localizer and the current user principal.
            var vm = new SettingsDiagnosticsVM(_localizer, User);
            return View(vm);
        }

        [AuthorizePolice(AccessToListHttpRequests)]
        public async Task<IActionResult> HttpRequests()
        {
            var vm = new HttpRequestActionQueueGridVM(_sharedLocalizer);
            return await GridResult(vm);
        }



        [MarkedAsSecured("This action is secured internally.", Shared.PermissionCode.None)]
        public async Task<IActionResult> GetRuleActionsQueue([DataSourceRequest] DataSourceRequest request, int? actionCode)
        {
            if (!User.HasAnyDiagnosticsPermission())
                return Forbid();

            // A null actionCode is passed to the client unchanged, and the raw HTTP Request is
            // handed over instead of the bound DataSourceRequest.
            var response = await apiContext.RuleActionQueue.GetAllAsync(Request, actionCode);
            var result = response.ToDataSourceResult<RuleActionQueueVM>();

            return Json(result);
        }


        /// <summary>
        /// Guarded twice: the AccessToListHttpRequests policy and the internal
        /// any-diagnostics-permission check must both pass.
        /// </summary>
        [AuthorizePolice(AccessToListHttpRequests)]
        [MarkedAsSecured("This action is secured internally.", Shared.PermissionCode.None)]
        public async Task<IActionResult> GetHttpRequestActionQueue([DataSourceRequest] DataSourceRequest request)
        {
            if (!User.HasAnyDiagnosticsPermission())
                return Forbid();

            var apiBLL = apiContext.HttpRequestActionQueue;
            var response = await apiBLL.GetAllAsync(Request);
            var result = response.ToDataSourceResult<HttpRequestActionQueueVM>();
            return Json(result);
        }

    }
}
