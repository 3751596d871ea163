/*
 * Lists user logon audit records for a Kendo grid and marks which of those users are online now.
 * Index renders the grid through the base controller's view-definition handling. All fetches the
 * records with user data, sets CurrentlyConnected from the notification hub's live connections,
 * and then turns the records into a data source result.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Hubs;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.AuditLogon;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.AuditLogon;
using Pelbefen.Web.DTO.Core.AuditLogon.Queries;
using System.Linq;
using System.Threading.Tasks;


using Newtonsoft.Json;
using AutoMapper;

namespace Pelbefen.Web.Console.Controllers
{
    public class AuditLogonsController : BaseHorizonController
    {
        private ApiContext _apiContext;
        private IHtmlLocalizer<SharedResource> _sharedLocalizer;

        public AuditLogonsController(ApiContext apiContext, IHtmlLocalizer<SharedResource> sharedLocalizer, NotificationService notificationService, IMapper mapper)
            : base(apiContext, notificationService, mapper)
        {
            _apiContext = apiContext;
            _sharedLocalizer = sharedLocalizer;
        }

        [AuthorizePolice(PermissionCode.AccessToAuditLogons)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            var result = await GridResult(new AuditLogonGridVM(), viewDefinitionId);

            return result;
        }

        #region AjaxPopulate

        [AuthorizePolice(PermissionCode.AccessToAuditLogons)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var callerId = this.User.GetId();
            var AuditLogons = await apiContext.AuditLogon.WithUser().GetAllAsync(this.Request);

            // Find connected persons and mark as connected
            foreach (var logon in AuditLogons.Content.Where(u => u.UserId != null))
            {
                if (NotifficationHub.Connections.TryGetValue(logon.UserId.ToString(), out var _))
                    logon.CurrentlyConnected = true;
                // The caller is counted as connected even with no hub entry, because the caller is
                // the one making this request.
                if (logon.UserId == callerId)
                    logon.CurrentlyConnected = true;
            }

            var result = AuditLogons.ToDataSourceResult<AuditLogonVM>();
            return Json(result);
        }

        #endregion
    }
}
