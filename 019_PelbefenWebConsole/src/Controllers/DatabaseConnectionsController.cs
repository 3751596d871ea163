/*
 * Serves the console's database-connection screens: grid data, create and edit forms, and removal,
 * each forwarding to the database connection API client on the base controller's apiContext. The
 * Create and Edit posts run the same steps: local validation through ApplyErrors, a command built
 * from GetManipulationDTO, the API call, then backend errors merged into ModelState. Any failure
 * returns the form partial with its errors, and success returns JsonSucced. List actions turn DTOs
 * into view models and hand them to Kendo's data source helpers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.DatabaseConnection.Commands;

namespace Pelbefen.Web.Console.Controllers
{
	public class DatabaseConnectionsController : BaseHorizonController
	{
		/// <summary>
		/// Passed to ApplyErrors so that validation messages on create and edit are localized.
		/// </summary>
		private readonly IStringLocalizer<DatabaseConnectionVM> _databaseConnectionLocalizer;
		public DatabaseConnectionsController(ApiContext apiContext, NotificationService notifficationService, IStringLocalizer<DatabaseConnectionVM> catabaseConnectionLocalizer, IMapper mapper) : base(apiContext, notifficationService, mapper)
		{
			_databaseConnectionLocalizer = catabaseConnectionLocalizer;
		}

		[AuthorizePolice(PermissionCode.FullAccessToDatabaseConnections)]
		[MarkedAsSecured("Secured by data access levels")]

		public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
		{
			var dbConnectionsDTO = await apiContext.DatabaseConnectionClient.GetAllAsync();
			var VMs = new List<DatabaseConnectionVM>();
			// Builds each view model through its DTO constructor, where AllForList uses the
			// mapper, and an empty API list yields an empty grid result.
			dbConnectionsDTO.ForEach(x => { VMs.Add(new DatabaseConnectionVM(x)); });
			// The full list is fetched first, and ToDataSourceResult then applies the grid
			// request's paging, sorting and filtering in memory.
			return Json(VMs.ToDataSourceResult(request));
		}

		[MarkedAsNotSecured("This is not a sensitive data", SecurityRisk.Low)]

		public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
		{
			var dbConnectionsDTO = await apiContext.DatabaseConnectionClient.GetAllForListAsync();
			var VMs = mapper.Map<List<DatabaseConnectionListVM>>(dbConnectionsDTO);
			return Json(await VMs.ToDataSourceResultAsync(request));
		}

		[AuthorizePolice(PermissionCode.FullAccessToDatabaseConnections)]
		public IActionResult Create()
		{
			return View(new DatabaseConnectionVM());
		}

		[HttpPost]
		[AuthorizePolice(PermissionCode.FullAccessToDatabaseConnections)]
		public async Task<IActionResult> Create(DatabaseConnectionVM model)
		{
			// Local validation runs first, so an invalid form never reaches the API.
			model.ApplyErrors(this.ModelState, _databaseConnectionLocalizer);
			if (!this.ModelState.IsValid)
				return await JsonNotSucceedCreatePartial(model);

			try
			{
				var command = new CreateDatabaseConnectionCommand()
				{
					DatabaseConnection = model.GetManipulationDTO()
				};
				var response = await apiContext.DatabaseConnectionClient.CreateAsync(command);
				// ApplyModelErrorsAsync adds the backend's field errors to ModelState before it
				// returns, so the IsValid check that follows sees them.
				response.ApplyModelErrorsAsync(this.ModelState);
				if (!this.ModelState.IsValid)
					return await JsonNotSucceedCreatePartial(model);
			}
			catch (Exception ex)
			{
				// An exception from the API is added under an empty key, making it a model-level
				// error rather than one tied to a field.
				this.ModelState.AddModelError("", ex.Message);
				return await JsonNotSucceedCreatePartial(model);
			}

			return this.JsonSucced();
		}

		[AuthorizePolice(PermissionCode.FullAccessToDatabaseConnections)]
		[MarkedAsSecured("Secured by data access levels")]
		public async Task<IActionResult> Edit(Guid id)
		{
			var dbConnectionDTO = await apiContext.DatabaseConnectionClient.GetAsync(id);
			// Clears the stored password before the view model is built, so the edit form is not
			// filled with it.
			dbConnectionDTO.Password = null;
			return View(new DatabaseConnectionVM(dbConnectionDTO) { IsEdit = true });
		}

		[HttpPost]
		[AuthorizePolice(PermissionCode.FullAccessToDatabaseConnections)]
		[MarkedAsSecured("Secured by data access levels")]
		public async Task<IActionResult> Edit(DatabaseConnectionVM model)
		{
			// IsEdit is forced to true whatever the form posted, so the model passed to
			// ApplyErrors and to the returned edit partial is marked as an edit.
			model.IsEdit = true;
			model.ApplyErrors(this.ModelState, _databaseConnectionLocalizer);
			if (!this.ModelState.IsValid)
				return await JsonNotSucceedEditPartial(model);
			try
			{
				var command = new UpdateDatabaseConnectionCommand()
				{
					DatabaseConnection = model.GetManipulationDTO()
				};
				// The id is passed apart from the command body, and model.Id picks which
				// connection is updated.
				var response = await apiContext.DatabaseConnectionClient.UpdateAsync(command, model.Id);
				response.ApplyModelErrorsAsync(this.ModelState);
				if (!this.ModelState.IsValid)
					return await JsonNotSucceedEditPartial(model);
			}
			catch (Exception ex)
			{
				this.ModelState.AddModelError("", ex.Message);
				return await JsonNotSucceedEditPartial(model);
			}

			return this.JsonSucced();
		}

		[AuthorizePolice(PermissionCode.FullAccessToDatabaseConnections)]
		[MarkedAsSecured("Secured by data access levels")]
		public async Task<IActionResult> Remove(Guid id)
		{
			var response = await apiContext.DatabaseConnectionClient.RemoveAsync(id);
			// The response is cast to HttpStatusCode, and only 204 No Content counts as success,
			// while any other status becomes 400 Bad Request.
			if ((System.Net.HttpStatusCode)response != System.Net.HttpStatusCode.NoContent)
				return this.BadRequest();
			else
				return this.NoContent();
		}
	}
}
