/*
 * Lists the platform's hosted services in a Kendo grid and runs commands against them through the
 * API, behind a class-level hosted-services permission. RunCommand reports progress and outcome
 * through Notify messages instead of through its JSON result.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Services;
using Pelbefen.Shared;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Microsoft.Extensions.Localization;
using System.Net;
using Pelbefen.Web.Console.Resources;

namespace Pelbefen.Web.Console.Controllers
{

    [Authorize]
    [AuthorizePolice(PermissionCode.AccessToHostedServices)]
    public class HostedServicesController : BaseHorizonController
    {
        private readonly IStringLocalizer<HostedServicesController> localizer;

        public HostedServicesController(
            ApiContext apiContext,
            NotificationService notificationService,
            IStringLocalizer<HostedServicesController> localizer,
            AutoMapper.IMapper mapper)
            : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
        }

        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            IActionResult viewResult = await GridResult(new HostedServicesGridVM(), viewDefinitionId);
            return viewResult;
        }

        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // Only the response Content is used; the status code is not checked before mapping.
            var data = (await apiContext.HostedServices.GetAllAsync()).Content;

            var dataVM = mapper.Map<List<HostedServiceVM>>(data);
            return Json(dataVM.ToDataSourceResult(request));
        }

        public async Task<IActionResult> RunCommand(string serviceName, HostedServiceCommandCode commandCode)
        {
            // A "Running command" notice is queued before the API call, so the user sees it even
            // if the command fails.
            await Notify(localizer["Running command"].Value, Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Success);

            var rsp = await apiContext.HostedServices.RunCommand(serviceName, commandCode);
            // Only 200 OK counts as success; otherwise each message in the response metadata
            // becomes its own notification at that message's level.
            if (rsp.StatusCode == HttpStatusCode.OK)
            {
                await Notify(localizer["Success"].Value, Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Success);
            }
            else
            {
                foreach (var rMessage in rsp.Metadata.Messages)
                    await Notify(localizer["Error"].Value + ": " + rMessage.Message, rMessage.MessageLevel);
            }

            // Returns true whatever the outcome; the caller learns success or failure only from
            // the notifications.
            return Json(true);
        }
    }
}
