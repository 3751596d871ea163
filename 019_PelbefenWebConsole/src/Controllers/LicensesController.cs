/*
 * Handles license listing, lookup, creation, editing and removal for Kendo widgets and
 * partial-view dialogs. Each action calls apiContext.LicenseClient and maps results to LicenseVM
 * with AutoMapper. The POST actions turn API failures and exceptions into ModelState errors and
 * re-render the dialog through the base helpers. On success they return JSON tuples whose first
 * item is true.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.CMDB.Licenses.License;
using Pelbefen.Web.DTO.CMDB.Licenses.License.Commands;
using Pelbefen.Web.DTO.CMDB.Licenses.License.Queries;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AssetManagement.Licenses;
using Pelbefen.Web.Console.Services;
using System.Net;

namespace Pelbefen.Web.Console.Controllers
{
	public class LicensesController(ApiContext apiContext, NotificationService notificationService, IMapper mapper) : BaseHorizonController(apiContext, notificationService, mapper)
	{
		/// <summary>
		/// Every license is fetched in one call. Kendo then applies the request's paging, sorting
		/// and filtering in memory to the mapped list.
		/// </summary>
		public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
		{
			var ret = await apiContext.LicenseClient.GetAllAsync();
			var data = ret.Select(x => {
				return mapper.Map<LicenseVM>(x);
			}).ToList();
			return Json(data.ToDataSourceResult(request));
		}

		public async Task<IActionResult> ValueMapper(Guid[] values)
		{
			// A null or empty values array sets flag, which returns an empty JSON array without
			// calling the API.
			bool flag;
			if (values == null)
			{
				flag = true;
			}
			else
			{
				flag = !values.Any();
			}
			if (flag)
			{
				return Json(new List<object>());
			}
			// This builds one filter matching Id against any of the given values. It is sent as
			// the "filter" query parameter, together with the current Request.
			var filters = KendoFilterFactory.EqualToAnyOfValues("Id", values);
			
			var ret = await apiContext.LicenseClient.GetAllAsync(Request, new Dictionary<string, string>()
			{
				{
					"filter",
					KendoFilterFactory.ToUrl(filters)
				}
			});
			return Json(ret.Content.Select(x =>
			{
				return mapper.Map<LicenseVM>(x);
			}));
		}

		public IActionResult Create()
		{
			var model = new LicenseVM();
			return PartialView(model);
		}

		[HttpPost]
		public async Task<ActionResult> Create(LicenseVM model)
		{
			// The id stays null if the API reports Created but returns no content.
			Guid? newLicenseId = null;
			if (!ModelState.IsValid)
				return await JsonNotSucceedCreatePartial(model);

			try
			{
                var command = new CreateLicenseCommand
                {
                    Name = model.LicenseName,
                    LicenseTypeId = model.LicenseTypeId,
                    SoftwareProductId = model.SoftwareProductId,
                };
				var apiResult = await apiContext.LicenseClient.CreateAsync(command);
                // Only 201 Created counts as success. Any other status, including 200, goes
                // through ApplyModelErrors and the dialog is re-rendered.
                if (apiResult.StatusCode != HttpStatusCode.Created)
				{
					ApplyModelErrors(apiResult);
					return await JsonNotSucceedCreatePartial(model);
                }
				newLicenseId = apiResult.Content?.Id;
            }
            catch (Exception ex)
			{
				// The exception message is added under the empty key, which makes it a model-level
				// error rather than one tied to a field.
				ModelState.AddModelError("", ex.Message);
				return await JsonNotSucceedCreatePartial(model);
			}

			return Json(new Tuple<bool, Guid?>(true, newLicenseId));
		}

		public async Task<ActionResult> Edit(Guid id)
		{
			var dto = await apiContext.LicenseClient.GetAsync(id);
			var model = mapper.Map<LicenseVM>(dto);
			return PartialView(model);
		}

		[HttpPost]
		public async Task<IActionResult> Edit(LicenseVM model)
		{
			if (!ModelState.IsValid)
				return await JsonNotSucceedEditPartial(model);

			try
			{
                var command = new UpdateLicenseCommand
                {
                    Name = model.LicenseName,
                    LicenseTypeId = model.LicenseTypeId,
                    SoftwareProductId = model.SoftwareProductId,
                };

				var apiResult = await apiContext.LicenseClient.UpdateAsync(command, model.Id);
				// For updates, only 200 OK counts as success. Any other status is reported the
				// same way as a failed create.
				if (apiResult.StatusCode != HttpStatusCode.OK)
				{
					ApplyModelErrors(apiResult);
					return await JsonNotSucceedEditPartial(model);
				}
			}
			catch (Exception ex)
			{
				ModelState.AddModelError("", ex.Message);
				return await JsonNotSucceedEditPartial(model);
			}

			return Json(new Tuple<bool>(true));
		}

		public async Task<IActionResult> Remove(Guid id)
		{
			var response = await apiContext.LicenseClient.RemoveAsync(id);
			// Only 204 NoContent counts as success. Any other upstream status becomes a plain 400,
			// so the original code and body are not passed on.
			if (response.StatusCode != HttpStatusCode.NoContent)
			{
				return BadRequest();
			}
			return NoContent();
		}
	}
}
