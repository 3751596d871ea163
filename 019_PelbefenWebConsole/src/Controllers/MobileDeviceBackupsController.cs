/*
 * Lists mobile device backups for a grid page and serves backup files for download. The
 * class-level policy puts every action behind the mobile device reports full access permission.
 * Grid reads map each backup DTO into MobileDeviceBackupVM and return DataSourceResult JSON.
 * Downloads fetch the file resource through apiContext and pass it to the inherited DownloadFile
 * helper.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using AutoMapper;
using FastReport;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;
using Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Applies to every action in the class, including the downloads.
    /// </summary>
    [AuthorizePolice(PermissionCode.FullAccessToMobileDeviceReports)]
    public class MobileDeviceBackupsController : FileUploadController
    {
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;

        public MobileDeviceBackupsController(ApiContext apiContext, IStringLocalizer<SharedResource> sharedLocalizer, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            this.sharedLocalizer = sharedLocalizer;
        }

        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // The grid model receives the shared localizer.
            return this.GridResult(new MobileDeviceBackupGridVM(sharedLocalizer), viewDefinitionId);
        }

        #region Read all

        [HttpPost]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // Unfiltered backup list; like the other reads, it forwards the raw Request to the
            // API.
            var response = await apiContext.AgentClient.GetMobileDeviceBackupList(Request);
            var dataSourceResult = response.ToDataSourceResult(dto => new MobileDeviceBackupVM(dto));
            return Json(dataSourceResult);
        }

        public async Task<JsonResult> AllForBackupTypeAndAgent([DataSourceRequest] DataSourceRequest request, Guid agentId, int? backupType, string searchPhrase)
        {
            // Narrows the list to one agent, with an optional backup type and search phrase.
            var response = await apiContext.AgentClient.GetMobileDeviceBackupList(Request, agentId, backupType, searchPhrase);
            var dataSourceResult = response.ToDataSourceResult(dto => new MobileDeviceBackupVM(dto));
            return Json(dataSourceResult);
        }

        public async Task<ActionResult> DownloadFile(Guid id, string name, bool inline = true)
        {
            var response = await apiContext.FileResources.GetAsync(id);
            // Hands the fetched resource and the requested file name to the base class overload
            // that builds the response.
            return await DownloadFile(response, name);
        }

        #endregion

    }
}
