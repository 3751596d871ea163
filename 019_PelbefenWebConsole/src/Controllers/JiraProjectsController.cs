/*
 * Serves issue-tracker projects to a Kendo grid. Every project the API returns is mapped to
 * JiraProjectListVM, and ToDataSourceResult applies the grid request's paging, sorting and filters
 * to that in-memory list.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Models.HelpDesk.JiraProject;

namespace Pelbefen.Web.Console.Controllers
{
    public class JiraProjectsController : BaseHorizonController
    {
        public JiraProjectsController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper) { }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
        {
            var dtoList = await this.apiContext.JiraProjects.GetAllForListAsync();
            var list = this.mapper.Map<List<JiraProjectListVM>>(dtoList);
            // An empty list from the API yields an empty page with a total of zero.
            return Json(list.ToDataSourceResult(request));
        }
    }
}
