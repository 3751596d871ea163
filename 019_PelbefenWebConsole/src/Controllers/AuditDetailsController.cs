/*
 * Controller for audit details that any signed-in user can reach. It only passes its dependencies
 * to the base controller and keeps its own reference to the API context.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;
using Kendo.Mvc.UI;
using Pelbefen.Shared;
using AutoMapper;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    public class AuditDetailsController : BaseHorizonController
    {
        private ApiContext _apiContext;
        public AuditDetailsController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
            : base(apiContext, notifficationService, mapper)
        {
            _apiContext = apiContext;
        }

    }
}
