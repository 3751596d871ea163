/*
 * Serves the directory-synchronization log screens: a grid page, a JSON data source for that grid,
 * and a plain-text download of one run. All and DownloadLog both read through the
 * synchronization-logs API client with domain-controller data included, so each log carries the
 * controller it ran against. DownloadLog turns the run's stored JSON result into a readable report
 * with per-object change counts followed by the raw log lines.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.Synchronization;
using System.Text;
using static Pelbefen.Web.Console.Services.NotificationService;

namespace Pelbefen.Web.Console.Controllers;

[AuthorizePolice(PermissionCode.AccessToDirectoryServiceSynchronizationLogs)]
public class DirectoryServiceSynchronizationLogsController : BaseHorizonController
{
    public DirectoryServiceSynchronizationLogsController(ApiContext apiContext,
                NotificationService notifficationService,
                IMapper mapper) : base(apiContext, notifficationService, mapper)
    {
    }
    public Task<IActionResult> Index(Guid? viewDefinitionId)
    {
        return GridResult(new DirectoryServiceSynchronizationGridVM(), viewDefinitionId);
    }

    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        // The whole list is fetched, and the Kendo request is applied only afterwards in memory,
        // so sorting, filtering and paging happen here rather than in the API.
        var items = await apiContext.DirectoryServiceSynchronizationLogsClient.WithDomainController().GetAllAsync();

        var vms = items.Select(x => new DirectoryServiceSynchronizationVM(x)).ToList();

        // ToDataSourceResult returns one page plus the count of the filtered list. For example,
        // 250 logs with a page size of 50 give 50 rows and a Total of 250.
        return Json(vms.ToDataSourceResult(request));
    }

    [HttpGet]
    public async Task<IActionResult> DownloadLog(Guid id)
    {
        var item = await apiContext.DirectoryServiceSynchronizationLogsClient.WithDomainController().GetAsync(id);

        var fileContent = "Directory synchronization" + Environment.NewLine;
        // SynchronizationResult is a JSON string. When it is null or empty, there is no change
        // section and no log, and the file keeps only the header lines.
        var synchResult = string.IsNullOrEmpty(item.SynchronizationResult)
            ? null
            : JsonConvert.DeserializeObject<DirectoryServiceSynchronizationResult>(item.SynchronizationResult);

        fileContent += $"Controller: {item.DomainController.Name}" + Environment.NewLine;
        fileContent += $"Started at: {item.StartDate.ToShortTimeString()}" + Environment.NewLine;
        // A run without an end date is written with the text "not finished".
        fileContent += $"Ended at: {item.EndDate?.ToShortTimeString() ?? "not finished"}" + Environment.NewLine;

        if (synchResult != null)
        {
            fileContent += Environment.NewLine;

            fileContent += "Synchronized objects:" + Environment.NewLine;

            // DumpChange appends to the fileContent captured from this method, so the order of
            // these calls is the order of the lines in the file.
            DumpChange("contact", synchResult.ContactChanges);
            DumpChange("person", synchResult.PersonChanges);
            DumpChange("workstation", synchResult.WorkstationChanges);
            DumpChange("organization person", synchResult.OrganizationPersonChanges);
            DumpChange("organizational unit", synchResult.OUChanges);
            DumpChange("user group", synchResult.UserGroupChanges);
            DumpChange("user login", synchResult.UserLoginChanges);

            fileContent += Environment.NewLine;

            fileContent += "Log:" + Environment.NewLine;
            foreach (var log in synchResult.Log)
            {
                fileContent += log + Environment.NewLine;
            }
        }

        // ASCII encoding turns every non-ASCII character, for example in a controller name or a
        // log line, into '?'.
        var downloadString = Encoding.ASCII.GetBytes(fileContent);

        // The file name contains the run's short start date, formatted in the current culture.
        return File(downloadString, "text/plain", "synchronization_" + item.StartDate.ToShortDateString() + ".txt");

        void DumpChange(string name, DirectoryServiceChange change)
        {
            fileContent += ($"\t{name} - added:{change.Added}, updated:{change.Updated}, removed: {change.Removed}, disabled: {change.Disabled}") + Environment.NewLine;
        }
    }
}
