/*
 * Returns the list of rule action types as JSON for a Kendo data source by fetching them through
 * the API context held by the base controller.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.RuleActionType;
using Pelbefen.Web.DTO.HelpDesk.RuleActionType.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    public class RuleActionTypesController: BaseHorizonController
    {
        public RuleActionTypesController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
            : base(apiContext, notifficationService, mapper)
        {
        }


        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // The cast fails with an InvalidCastException if RuleActionTypes is not a
            // NewBaseReadClient of these DTO and query types.
            var result = await ((NewBaseReadClient<RuleActionTypeDto, GetRuleActionTypeListQuery>)apiContext.RuleActionTypes).GetAllAsync(Request);
            // Projects the DTOs into RuleActionTypeVM rows in Kendo's DataSourceResult shape.
            return Json(result.ToDataSourceResult<RuleActionTypeVM>());
        }


    }
}
