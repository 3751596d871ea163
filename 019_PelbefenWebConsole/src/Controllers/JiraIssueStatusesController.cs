/*
 * Serves issue statuses to a Kendo grid. The complete list from the API is mapped to
 * JiraIssueStatusListVM, and ToDataSourceResult cuts it down according to the grid's page, sort
 * and filter settings.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Models.HelpDesk.JiraIssueStatus;

namespace Pelbefen.Web.Console.Controllers
{
    public class JiraIssueStatusesController : BaseHorizonController
    {
        public JiraIssueStatusesController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper) { }

        [MarkedAsNotSecured("This is not a sensitive data")]
        public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
        {
            var dtoList = await this.apiContext.JiraIssueStatuses.GetAllForListAsync();
            var list = this.mapper.Map<List<JiraIssueStatusListVM>>(dtoList);
            // The filtering happens here after the full fetch, so the API call itself receives
            // nothing from the grid request.
            return Json(list.ToDataSourceResult(request));
        }
    }
}
