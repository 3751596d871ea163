/*
 * Serves the notification queue through a permission-guarded grid over all queued notifications
 * with recipients, plus caller-scoped actions that list, render in the layout toolbar, remove one,
 * or delete all of the caller's notifications. The grid feed fetches and maps the whole list, then
 * lets Kendo shape it per request. The caller-scoped lists sort newest status change first. The
 * remove actions reply with JSON true once the API call returns without throwing.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.NotificationQueue;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.NotificationQueue;
using Pelbefen.Web.DTO.Core.NotificationQueue.Queries;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Controllers
{
	public class NotificationQueueController : BaseHorizonController
	{
		public NotificationQueueController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
		{
		}

		/// <summary>
		/// These two attributes guard only Index and All, while the remaining actions carry
		/// MarkedAsSecured instead.
		/// </summary>
		[AuthorizePolice(PermissionCode.AccessToPreviewNotificationQueueList)]
		public Task<IActionResult> Index(Guid? viewDefinitionId)
		{
			return GridResult(new NotificationQueueGridVM(), viewDefinitionId);
		}

		[AuthorizePolice(PermissionCode.AccessToPreviewNotificationQueueList)]
		public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
		{
			// WithRecipient is chained before GetAllAsync, and no paging or filter is passed, so
			// the full queue is loaded.
			var notifications = await apiContext.NotificationQueue.WithRecipient().GetAllAsync();
			var notificationVMs = mapper.Map<List<NotificationQueueVM>>(notifications);
			// ToDataSourceResult applies the request's paging, sorting and filtering in memory to
			// the mapped list.
			return Json(notificationVMs.ToDataSourceResult(request));
		}
		[MarkedAsSecured("Works for caller's data")]
		public async Task<IActionResult> NotifficationQueueToolbar()
		{
			var response = await apiContext.NotificationQueue.GetForClient();
			// The API result is ordered here, newest LastStatusChangeDate first.
			var notificationDtos = response.Content.OrderByDescending(c => c.LastStatusChangeDate).ToList();
			// The explicit path loads the shared layout partial instead of one resolved by this
			// controller's name.
			return PartialView("~/Views/Shared/LayoutParts/_NotificationQueue.cshtml", notificationDtos);
		}

		[MarkedAsSecured("Works for caller's data")]
		public async Task<IActionResult> NotifficationQueue()
		{
			var response = await apiContext.NotificationQueue.GetForClient();
			var notificationDtos = response.Content.OrderByDescending(c => c.LastStatusChangeDate).ToList();
			// This returns the same sorted list as the toolbar, but as JSON instead of markup.
			return Json(notificationDtos);
		}
		[MarkedAsSecured("Works for caller's data")]
		public async Task<JsonResult> Remove(Guid notidicationId)
		{
			var response = await apiContext.NotificationQueue.RemoveAsync(notidicationId);
			return new JsonResult(true);
		}

		[MarkedAsSecured("Works for caller's data")]
		public async Task<JsonResult> DeleteAllWwwForCaller()
		{
			var response = await apiContext.NotificationQueue.DeleteAllWwwForCallerAsync();
			return new JsonResult(true);
		}
	}
}
