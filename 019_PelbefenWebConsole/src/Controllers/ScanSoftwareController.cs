/*
 * Serves the software-scan pages and the data behind their grids. Two page actions fetch grouped
 * ARP application counts from the API client, copy each row into a grid row view model and hand
 * the list, with the shared localizer, to a grid view model before rendering. Three JSON actions
 * feed Kendo grids. Each makes one call through apiContext and reshapes the response content.
 * Where it builds a DataSourceResult, it takes Total from the response's paging metadata, so the
 * grid pages over the server's full count rather than over the rows returned.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;
using Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;
using Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Common;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class ScanSoftwareController : BaseHorizonController
    {
        /// <summary>
        /// Passed into every grid view model built here, so grid texts are localized from the
        /// shared resource.
        /// </summary>
        private readonly IHtmlLocalizer<Models.SharedResource> sharedLocalizer;

        public ScanSoftwareController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper, IHtmlLocalizer<Models.SharedResource> sharedLocalizer)
           : base(apiContext, notifficationService, mapper)
        {
            this.sharedLocalizer = sharedLocalizer;
        }

        public async Task<IActionResult> Summary()
        {
            var model = new SoftwareScanSummaryVM();
            // Fetches the application list already grouped, so this action only maps rows and does
            // no counting of its own.
            var apiResponse = await apiContext.ScanARP.GetARPApplicationGroupedList();
            var applications = apiResponse.Content;

            // Each API row is copied field by field, including the vulnerability score and count
            // and the ScanARPId, into a new ARPApplicationCountVM.
            model.GridARPApplicationCount = new ARPApplicationCountGridVM(applications.Select(x => 
            {
               
                return new ARPApplicationCountVM()
                {
                    Id = x.Id,
                    ApplicationName = x.ApplicationName,
                    Count = x.Count,
                    VulnerabilitiesMaxScore = x.VulnerabilitiesMaxScore,
                    VulnerabilitiesCount = x.VulnerabilitiesCount,
                    ScanARPId = x.ScanARPId,
                };
            }).ToList(), sharedLocalizer);
            // Awaited before View is returned, so grid report setup finishes before the page
            // renders.
            await InitializedGridReport(model.GridARPApplicationCount);

            return View(model);


        }

        public async Task<IActionResult> SummaryByApplication(string applicationName)
        {
            var model = new SoftwareScanSummaryByApplicationVM();
            // The application name from the query string is both the API filter and the heading
            // value stored on the model below.
            var apiResponse = await apiContext.ScanARP.GetARPApplicationWithVersionGroupedList(applicationName);
            var applications = apiResponse.Content;
            model.ApplicationName = applicationName;
            // Version rows carry only name, version and count; Id and the vulnerability fields are
            // left at their defaults here.
            model.GridARPApplicationWithVersionCount = new ARPApplicationWithVersionCountGridVM(applications.Select(x =>
            {

                return new ARPApplicationWithVersionCountVM()
                {
                    
                    ApplicationName = x.ApplicationName,
                    ApplicationVersion = x.ApplicationVersion,
                    Count = x.Count,
                   
                };
            }).ToList(), sharedLocalizer);
            await InitializedGridReport(model.GridARPApplicationWithVersionCount);

            return View(model);


        }

        public async Task<JsonResult> AllLastScanFiles([DataSourceRequest] DataSourceRequest request, List<Guid> filterOrganizationStructureIds = null)
        {  
            // The current HTTP request is handed to the API client whole, together with the
            // optional organization-structure ids, which are forwarded as received, null included.
            var response = await apiContext.ScanFile.GetAllLast(Request, filterOrganizationStructureIds);
            var vm = mapper.Map<List<ScanFileVM>>(response.Content);

            var result = new DataSourceResult()
            {
                Data = vm,
                Total = response.Metadata.Paging.Total
            };

            return Json(result);
        }

        public async Task<JsonResult> GetMobileAgentSoftwareScan([DataSourceRequest] DataSourceRequest request, Guid scanId, Guid? agentId, string searchPhrase)
        {
            var response = await apiContext.ScanSoftware.GetMobileAgentAppScan(scanId, agentId, searchPhrase);
            // Only the first element of the content is used. If the content is empty, applications
            // is null, the ?. below skips the loop, and Data is an empty list while Total still
            // comes from the metadata.
            var applications = response.Content.FirstOrDefault();

            var vm = new List<MobileDeviceAppVM>();

            applications?.Applications.ForEach(x =>
            {             
                vm.Add(new MobileDeviceAppVM(x));
            });

            var result = new DataSourceResult()
            {
                Data = vm,
                Total = response.Metadata.Paging.Total
            };
            return Json(result);
        }

        public async Task<JsonResult> GetUniqueArps()
        {
            var response = await apiContext.ScanSoftware.GetUniqueArps(Request);
            // The API response is turned into the grid result directly, with no view-model
            // mapping.
            return Json(response.ToDataSourceResult());
        }

    }
}
