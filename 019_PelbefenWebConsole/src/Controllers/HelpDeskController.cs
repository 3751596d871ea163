/*
 * Opens the service desk user dashboard and can prefill a new issue from query parameters. These
 * can set a category by id or external key, an issue type, a reporter found by phone or email, and
 * assets found by inventory numbers. Each value is resolved through the API client and copied onto
 * ServiceDeskUserDashboardVM before the view renders. A second action returns the mobile
 * application configuration partial from the MobileAgents views.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Dashboards;
using Pelbefen.Web.Console.Models.HelpDesk;
using System.Text.Json;

namespace Pelbefen.Web.Console.Controllers
{
	[AuthorizePolice(Helpers.ModulePermission.ServiceDesk)]
	public class HelpDeskController : Controller
	{
		private readonly ApiContext _apiContext;
		private readonly IStringLocalizer<HelpDeskController> _localizer;

		public HelpDeskController(ApiContext apiContext, IStringLocalizer<HelpDeskController> localizer)
		{
			_apiContext = apiContext;
			_localizer = localizer;
		}

		[MarkedAsSecured("This action is secured internally.")]
		public async Task<IActionResult> Index(Guid? dashboardId, Guid? issueCategoryId, Guid? issueTypeId,
			string issueCategoryExternalKey = "", string phoneNumber = "", string email = "",
			string assetInventoryNumbers = "")
		{
			// Access to this action is decided here rather than by a permission attribute: users
			// without any service desk permission get Forbid.
			if (!User.HasAnyServiceDeskPermission())
				return Forbid();

			var model = new ServiceDeskUserDashboardVM();
			model.Dashboard = new DashboardToolbarVM(dashboardId, MHModule.HelpDesk);
			// Prefilling runs only when a category id, type id or category external key is given.
			// Phone, email or asset numbers on their own are ignored.
			if (issueCategoryId != null || issueTypeId != null || !string.IsNullOrEmpty(issueCategoryExternalKey))
			{
				if (issueCategoryId != null)
				{
					var category = await _apiContext.IssueCategories.GetIssueCategoryAsync((Guid)issueCategoryId);
					// A category whose Id is empty counts as not found and leaves the model
					// untouched.
					if (category.Id != Guid.Empty)
					{
						model.IssueTypeCode =
							(await _apiContext.IssueTypes.GetAsync((Guid)category.IssueTypeId)).SystemTypeCode;
						model.IssueTypeId = category.IssueTypeId;
						model.IssueCategoryId = category.Id;
						model.IssueCategoryName = category.NameTranslated;
					}
				}

				// Later lookups overwrite earlier ones. A category found by external key replaces
				// one found by id, and an explicit issue type then replaces the type code and type
				// id while keeping the category.
				if (!string.IsNullOrEmpty(issueCategoryExternalKey))
				{
					var category = await _apiContext.IssueCategories.GetIssueCategoryByExternalKey(issueCategoryExternalKey);
					if (category.Id != Guid.Empty)
					{
						model.IssueTypeCode =
							(await _apiContext.IssueTypes.GetAsync((Guid)category.IssueTypeId)).SystemTypeCode;
						model.IssueTypeId = category.IssueTypeId;
						model.IssueCategoryId = category.Id;
						model.IssueCategoryName = category.NameTranslated;
					}
				}

				if (issueTypeId != null)
				{
					var it = await _apiContext.IssueTypes.GetAsync((Guid)issueTypeId);
					if (it.Id != Guid.Empty)
					{
						model.IssueTypeCode = it.SystemTypeCode;
						model.IssueTypeId = it.Id;
					}
				}

				if (!string.IsNullOrEmpty(phoneNumber))
				{
					// Only the first matching person becomes the reporter. The phone number is
					// kept even when nobody matches.
					List<Guid> ids = await _apiContext.Persons.GetPersonIdsByContactPhoneNumber(phoneNumber);
					if (ids.Count > 0)
					{ model.ReporterId = ids[0]; }
                    model.ReporterPhoneNumber = phoneNumber;
				}

				if (!string.IsNullOrEmpty(email))
				{
					// Email is checked after phone, so if phone finds person A and email finds
					// person B, ReporterId ends up as B.
					List<Guid> ids = await _apiContext.Persons.GetPersonIdsByContactEmail(email);
					if (ids.Count > 0)
					{ model.ReporterId = ids[0]; }
                    model.ReporterEmail = email;
				}

				if (!string.IsNullOrEmpty(assetInventoryNumbers))
				{
					// The whole string goes to the API in one call, and every id it returns is
					// appended to AssetIds.
					List<Guid> ids = await _apiContext.Assets.GetAssetIdsByInventoryNumbers(assetInventoryNumbers);
					if (ids.Count > 0)
                    {
                        foreach (var id in ids)
                        {
                            model.AssetIds.Add(id);
                        }
                    }
				}
			}

			return View(model);
		}

		[AuthorizePolice(Shared.PermissionCode.AccessToHelpdeskConfigurationOthersMobileAplication)]
		public IActionResult GetMobileApplicationConfigurationView()
		{
			return PartialView("../MobileAgents/MobileAppConfigurationView");
		}

	}
}
